/*
 * Listing of one directory view with breadcrumbs, files, subdirectories and a total; the
 * constructor creates all three lists empty so callers can add to them directly.
 */
using System.Collections.Generic;

namespace SelvoRio.Common.Models
{
    public class FileManager
    {
        public FileManager()
        {
            this.Files = new List<FileInfo>();
            this.Directories = new List<DirectoryInfo>();
            this.Breadcrumbs = new List<Breadcrumb>();
        }

        public IList<Breadcrumb> Breadcrumbs { get; set; }
        public IList<FileInfo> Files { get; set; }

        public IList<DirectoryInfo> Directories { get; set; }

        /// <summary>
        /// Set separately; not computed from the lists.
        /// </summary>
        public int Total { get; set; }
    }

    public class Breadcrumb
    {
        public string Path { get; set; }

        public string Title { get; set; }
    }
}
