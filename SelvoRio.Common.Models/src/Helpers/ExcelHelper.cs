using System.Data;
using System.Reflection;
using OfficeOpenXml;
using SelvoRio.Common.Models;

namespace SelvoRio.Common.Helpers
{
    /// <summary>
    ///     Excel files (EPPlus): an import is read as a table of text; for an export, rows are put into a DataTable by column name, and the table is written as an
    ///     .xlsx file under the web root's files/tmpfiles, whose path (relative to the web root) is returned for
    ///     the client to open.
    /// </summary>
    public static class ExcelHelper
    {
        public const string ExportFolder = "files/tmpfiles";

        /// <summary>The program's web root, where the exports are served from; the program sets it at start.</summary>
        public static string WebRootPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "wwwroot");

        /// <summary>
        ///     One DataTable column per given column, filled from the row's property of that name (case ignored);
        ///     a column that names no property stays empty.
        /// </summary>
        public static DataTable ConvertToDataTable<T>(List<T> data, List<ColumnViewModel> columns)
        {
            var table = new DataTable();
            var properties = columns.Select(c => typeof(T).GetProperty(c.Name ?? string.Empty, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)).ToList();
            foreach (var column in columns)
                table.Columns.Add(column.Name, column.Type ?? typeof(string));
            foreach (var item in data ?? new List<T>())
            {
                var row = table.NewRow();
                for (var i = 0; i < columns.Count; i++)
                {
                    var value = properties[i]?.GetValue(item);
                    if (value == null)
                        continue;
                    var type = Nullable.GetUnderlyingType(table.Columns[i].DataType) ?? table.Columns[i].DataType;
                    row[i] = type == typeof(string) ? Convert.ToString(value) : Convert.ChangeType(value, type);
                }
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>
        ///     Writes model.DataExport under the headers of model.Columns (a column with IsFormatter gets its
        ///     FormatPattern) and returns the file's path, e.g. files/tmpfiles/SO_Report_20240101120000_ab12cd34.xlsx.
        /// </summary>
        public static string WriteData(ExportViewModel model)
        {
            var fileName = $"{model.FileName}_{DateTime.Now:yyyyMMddHHmmss}_{Guid.NewGuid().ToString("N")[..8]}.xlsx";
            var folder = Path.Combine(WebRootPath, ExportFolder);
            Directory.CreateDirectory(folder);
            var columns = model.Columns ?? new List<ColumnViewModel>();
            using (var package = new ExcelPackage(new System.IO.FileInfo(Path.Combine(folder, fileName))))
            {
                var sheet = package.Workbook.Worksheets.Add(string.IsNullOrEmpty(model.FileName) ? "Data" : model.FileName);
                for (var c = 0; c < columns.Count; c++)
                {
                    sheet.Cells[1, c + 1].Value = columns[c].Name;
                    sheet.Cells[1, c + 1].Style.Font.Bold = true;
                }
                var rows = model.DataExport?.Rows.Cast<DataRow>().ToList() ?? new List<DataRow>();
                for (var r = 0; r < rows.Count; r++)
                {
                    for (var c = 0; c < columns.Count && c < model.DataExport.Columns.Count; c++)
                    {
                        var value = rows[r][c];
                        sheet.Cells[r + 2, c + 1].Value = value == DBNull.Value ? null : value;
                    }
                }
                for (var c = 0; c < columns.Count; c++)
                {
                    if (columns[c].IsFormatter && !string.IsNullOrEmpty(columns[c].FormatPattern) && rows.Count > 0)
                        sheet.Cells[2, c + 1, rows.Count + 1, c + 1].Style.Numberformat.Format = columns[c].FormatPattern;
                }
                package.Save();
            }
            return $"{ExportFolder}/{fileName}";
        }

        /// <summary>
        ///     The first sheet of the file as a table of text: the first row gives the column names, each later
        ///     row that is not empty gives a row.
        /// </summary>
        public static DataTable ReadData(System.IO.FileInfo file)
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
                var values = Enumerable.Range(1, lastColumn).Select(c => sheet.Cells[r, c].Text.Trim()).ToArray();
                if (values.Any(v => v.Length > 0))
                    table.Rows.Add(values);
            }
            return table;
        }
    }
}
