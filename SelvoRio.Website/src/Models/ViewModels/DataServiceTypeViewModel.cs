/*
 * Groups one page of data service summaries under a type's id and title, so services can be listed
 * per type.
 */
using SelvoRio.Common.Models;
using SelvoRio.Common.ViewModels;
using System;

namespace SelvoRio.Models.ViewModels
{
    public class DataServiceTypeViewModel
    {
        public string Title { get; set; }
        public Guid Id { get; set; }
        public PagedList<DataServiceSortInfo> DataServices { get; set; }
    }
}
