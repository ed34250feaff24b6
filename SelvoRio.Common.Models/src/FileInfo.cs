/*
 * Name, file system path, website path and type of one file entry in FileManager.Files.
 */
using System.ComponentModel.DataAnnotations;
namespace SelvoRio.Common.Models
{
    public class FileInfo
    {
        public string Name { get; set; }

        public string Path { get; set; }

        public string WebsitePath { get; set; }

        public string FileType { get; set; }
    }
}
