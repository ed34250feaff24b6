/*
 * Name and path of one file after upload.
 */
using System.ComponentModel.DataAnnotations;

namespace SelvoRio.Common.Models
{
    public class FileUploadResultInfo
    {
        public string FileName { get; set; }

        public string FilePath { get; set; }


    }
}
