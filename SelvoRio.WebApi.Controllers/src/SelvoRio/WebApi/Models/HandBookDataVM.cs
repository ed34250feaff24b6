/*
 * Pairs one page of blog summaries with a Guid id, so both are returned together as a single
 * response.
 */
using SelvoRio.Common.Models;
using SelvoRio.Common.ViewModels;
using System;

namespace SelvoRio.WebApi.Models
{
    public class HandBookDataVM
    {
        public PagedList<BlogSortInfo> HandBook { get; set; }
        public Guid Id { get; set; }
    }
}
