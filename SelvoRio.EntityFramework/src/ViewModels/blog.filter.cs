/*
 * Paged blog query adding optional type, sub-type and excluded-type keys.
 */
using SelvoRio.Common;
using SelvoRio.Common.Models;

using System;


namespace SelvoRio.EntityFramework.ViewModels
{
    public class BlogFilter : PagedQueryModel
    {
        public Guid? TypeExceptId { get; set; }
        public Guid? TypeId { get; set; }
        public Guid? SubTypeId { get; set; }
    }
}
