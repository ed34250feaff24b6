using System.Data;
using OfficeOpenXml;

namespace SelvoRio.Common.Helpers
{
    /// <summary>Excel files (EPPlus).</summary>
    public static class ExcelHelper
    {
        /// <summary>
        ///     The first sheet of the file as a table of text: the first row gives the column names, each later
        ///     row that is not empty gives a row.
        /// </summary>
        public static DataTable ReadData(FileInfo file)
        {
            var table = new DataTable();
            using var package = new ExcelPackage(file);
            var sheet = package.Workbook.Worksheets.FirstOrDefault();
            if (sheet?.Dimension == null)
                return table;
            var lastColumn = sheet.Dimension.End.Column;
            for (var c = 1; c <= lastColumn; c++)
            {
                var name = sheet.Cells[1, c].Text.Trim();
                table.Columns.Add(name.Length == 0 || table.Columns.Contains(name) ? $"Column{c}" : name, typeof(string));
            }
            for (var r = 2; r <= sheet.Dimension.End.Row; r++)
            {
                var values = Enumerable.Range(1, lastColumn).Select(c => (object)sheet.Cells[r, c].Text.Trim()).ToArray();
                if (values.Any(v => ((string)v).Length > 0))
                    table.Rows.Add(values);
            }
            return table;
        }
    }
}
