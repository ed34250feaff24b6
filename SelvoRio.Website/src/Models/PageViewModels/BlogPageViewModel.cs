/*
 * Carries one page of blog summaries, the type's title and slug and the selected category, along
 * with the shared header and footer.
 */
using SelvoRio.Common.Models;
using SelvoRio.Common.ViewModels;
using SelvoRio.Service.Models.Base;

namespace SelvoRio.Models.PageViewModels
{
    public class BlogPageViewModel : BasePageViewModel
    {
        public PagedList<BlogSortInfo> Blogs { get; set; }
        public string TypeTitle { get; set; }
        public string TypeSlug { get; set; }
        public BlogCategory Category { get; set; }
    }
}
