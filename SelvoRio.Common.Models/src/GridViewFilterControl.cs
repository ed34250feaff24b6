/*
 * Holds select options for grid view filters, each tied to a column by id and SQL name.
 */
using System.Collections.Generic;

namespace SelvoRio.Common.Models
{
    public class GridViewFilterControl
    {
        public GridViewFilterControl() {
            this.SelectData = new List<GridViewSelect>();
        }

        public IList<GridViewSelect> SelectData { get; set; }

        /// <summary>
        /// Appends each item in order without removing duplicates; an empty list changes nothing,
        /// and a null list throws when the foreach starts.
        /// </summary>
        public void AddSelectData(List<GridViewSelect> data) {
            foreach (var item in data)
            {
                SelectData.Add(item);
            }
        }

        
    }

    public class GridViewSelect
    {
        public System.Guid Id { get; set; }

        public string Name { get; set; }

        public System.Guid ColumnId { get; set; }

        public string ColumnSqlName { get; set; }
    }
}
