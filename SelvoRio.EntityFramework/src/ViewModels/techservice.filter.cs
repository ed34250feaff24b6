/*
 * Paged tech service query with an optional type key.
 */
using SelvoRio.Common;
using SelvoRio.Common.Models;

using System;

namespace SelvoRio.EntityFramework.ViewModels
{
    public class TechServiceFilter : PagedQueryModel
    {
        public Guid? TypeId { get; set; }
    }
}
