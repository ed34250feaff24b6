/*
 * Type entity with a name, a required EnumId, an ordering Position and audit stamps. The product
 * rows that use it are reached through DoProductTypes.
 */
using System;
using System.Collections.Generic;

namespace SelvoRio.EntityFramework.Models
{
    public partial class DoType
    {
        public DoType()
        {
            // An empty set lets product links be added before the first save.
            DoProductTypes = new HashSet<DoProductType>();
        }

        public Guid Id { get; set; }
        public string Name { get; set; }
        public Guid EnumId { get; set; }
        /// <summary>
        /// Plain int, so an unset Position is 0.
        /// </summary>
        public int Position { get; set; }
        public Guid? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public Guid? UpdatedBy { get; set; }

        public virtual ICollection<DoProductType> DoProductTypes { get; set; }
    }
}
