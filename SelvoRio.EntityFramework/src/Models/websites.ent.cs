/*
 * Adds unmapped fields to website links and menus that EF ignores. IsSubmenu is derived from
 * MenuChild rather than stored.
 */
using SelvoRio.Common;
using SelvoRio.Common.Models;

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models
{
    public partial class DoWebsiteLink
    {
        [NotMapped]
        public Guid? ChildId { get; set; }
        [NotMapped]
        public DoWebsiteMenu MenuChild { get; set; }
        [NotMapped]
        public bool IsSubmenu { get => MenuChild != null; }
    }
    public partial class DoWebsiteMenu
    {
        [NotMapped]
        public IList<string> Parents { get; set; }
    }
}
