/*
 * Describes one view column for the grid: its id, names, data type, enum link, key flags, position
 * and width, whether it is visible, searchable or sortable, and its table alias and SQL name.
 */
using System;

namespace SelvoRio.Common.Models.Views
{
    /// <summary>
    ///     A column of a view, as QueryDataModel hands it to the grid.
    /// </summary>
    public class DataColumn
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string NameDict { get; set; }
        public Guid? EnumId { get; set; }
        public string DataTypeCode { get; set; }
        public bool IsForeignKey { get; set; }
        public bool IsPrimaryKey { get; set; }
        public int Position { get; set; }
        public bool Visible { get; set; }
        public bool Searchable { get; set; }
        public bool Sortable { get; set; }
        public int? Width { get; set; }
        public string TableAlias { get; set; }
        public string SqlName { get; set; }
    }
}
