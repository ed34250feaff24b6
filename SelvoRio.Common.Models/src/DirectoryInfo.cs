/*
 * Name and path of one directory entry held in FileManager.Directories.
 */
using System.ComponentModel.DataAnnotations;
namespace SelvoRio.Common.Models
{
    public class DirectoryInfo
    {
        public string Name { get; set; }

        public string Path { get; set; }

    }
}
