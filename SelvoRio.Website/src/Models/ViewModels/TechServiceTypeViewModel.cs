/*
 * Groups one page of tech service summaries under a type's id and title, in the same shape as the
 * data service grouping.
 */
using SelvoRio.Common.Models;
using SelvoRio.Common.ViewModels;
using System;

namespace SelvoRio.Models.ViewModels
{
    public class TechServiceTypeViewModel
    {
        public string Title { get; set; }
        public Guid Id { get; set; }
        public PagedList<TechServiceSortInfo> TechServices { get; set; }
    }
}
