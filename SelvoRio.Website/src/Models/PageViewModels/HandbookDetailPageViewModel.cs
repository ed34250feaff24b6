/*
 * Carries one handbook entry, stored as a Blog, with related entries as full Blog objects rather
 * than summaries, plus a banner, the type slug, and the form title, text and flag.
 */
using SelvoRio.Common.ViewModels;
using SelvoRio.Service.Models.Base;
using System.Collections.Generic;

namespace SelvoRio.Models.PageViewModels
{
    public class HandBookDetailPageViewModel : BasePageViewModel
    {
        public Banner Banner { get; set; }
        public Blog Detail { get; set; }
        public IList<Blog> Relatives { get; set; }
        public bool IsMailChimp { get; set; }
        public string TextBottomForm { get; set; }
        public string TitleForm { get; set; }
        public string TypeSlug { get; set; }
    }
}
