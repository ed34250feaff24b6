/*
 * A path with two separate flags for file and directory; nothing stops both or neither being set.
 */
using System.ComponentModel.DataAnnotations;

namespace SelvoRio.Common.Models
{
    public class PathInfo
    {
        public string Path { get; set; }

        public bool IsFile { get; set; }

        public bool IsDirectory { get; set; }
    }
}
