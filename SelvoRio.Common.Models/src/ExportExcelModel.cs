/*
 * Input for an Excel export: file name, column headers, a title, optional filter labels and
 * values, and rows as string arrays.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using SelvoRio.Common.Enums;

namespace SelvoRio.Common.Models
{
    public class ExportExcelModel
    {
        public string FileName { get; set; }

        public string[] Columns { get; set; }

        public string Title { get; set; }

        public string[] FilterLabels { get; set; }

        public string[] FilterValues { get; set; }

        /// <summary>
        /// True when both filter arrays are non-null, even if empty or of different lengths.
        /// </summary>
        public bool IsShowInfoFilter => this.FilterValues != null && this.FilterLabels != null;
        public IEnumerable<string[]> Data { get; set; }
    }
}
