/*
 * Carries one full blog entry for a detail page, with related entries as summaries, the type's
 * title and slug, a banner and a slide flag.
 */
using SelvoRio.Common.ViewModels;
using SelvoRio.Service.Models.Base;
using System.Collections.Generic;

namespace SelvoRio.Models.PageViewModels
{
    public class BlogPageDetailViewModel : BasePageViewModel
    {
        public Banner Banner { get; set; }
        public Blog Detail { get; set; }
        public IList<BlogSortInfo> Relatives { get; set; }
        public string TypeTitle { get; set; }
        public string TypeSlug { get; set; }
        public bool isSlideBanner { get; set; }
    }
}
