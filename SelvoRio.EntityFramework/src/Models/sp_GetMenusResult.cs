using System;

namespace SelvoRio.EntityFramework.Models
{
    // Row of sp_GetMenus: the same columns as CoreMenu, whose rows the procedure also fills.
    public class sp_GetMenusResult
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public Guid? ParentId { get; set; }

        public string Url { get; set; }

        public string Icon { get; set; }

        public int? Position { get; set; }

        public Guid? ModuleId { get; set; }

        public bool IsActive { get; set; }

        public Guid? CreatedBy { get; set; }

        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        public DateTime? UpdatedDate { get; set; }
    }
}
