/*
 * Carries a parent directory path and the name of a directory to create under it.
 */
namespace SelvoRio.WebApi.Models
{
    public class CreateDirectoryModel
    {
        public string DirectoryPath { get; set; }
        public string NewDirectoryName { get; set; }
    }
}
