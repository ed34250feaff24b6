using System.ComponentModel.DataAnnotations;

namespace SelvoRio.Common.Models
{
    public class ImportResultInfo
    {
        public int SuccessCount { get; set; }

        public int FailerCount { get; set; }

        public int TotalCount { get; set; }

        /// <summary>The rows not imported, each cell with its message.</summary>
        public List<FailerRow> FailerRecords { get; set; } = new List<FailerRow>();

        /// <summary>The file's column headers, for showing FailerRecords.</summary>
        public string[] FailerHeaders { get; set; }
    }

    /// <summary>One row of an import file, failed when any of its cells is not valid.</summary>
    public class FailerRow
    {
        public List<FailerColumn> Columns { get; set; } = new List<FailerColumn>();

        public bool IsFailed() => Columns.Any(c => !c.IsValid);
    }

    public class FailerColumn
    {
        public FailerColumn(string value, bool isValid = true, string message = null)
        {
            Value = value;
            IsValid = isValid;
            Message = message;
        }

        public string Value { get; set; }

        public bool IsValid { get; set; }

        public string Message { get; set; }
    }
}
