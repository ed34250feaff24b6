/*
 * Paged contact query. Its location keys are non-nullable, so unset ones arrive as Guid.Empty
 * rather than null.
 */
using SelvoRio.Common;
using SelvoRio.Common.Models;

using System;

namespace SelvoRio.EntityFramework.ViewModels
{
    public class ContactFilter : PagedQueryModel
    {
        public Guid ProvinceId { get; set; }
        public Guid DistrictId { get; set; }
        public Guid WardId { get; set; }
        public string Address { get; set; }
        public string SearchText { get; set; }
    }
}
