/*
 * Groups one page of blog summaries under a handbook type's id and title; handbook entries reuse
 * the blog summary type.
 */
using SelvoRio.Common.Models;
using SelvoRio.Common.ViewModels;
using System;

namespace SelvoRio.Models.ViewModels
{
    public class HandBookTypeViewModel
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public PagedList<BlogSortInfo> HandBook { get; set; }
    }
}
