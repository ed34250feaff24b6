/*
 * Adds an optional keyword and blog category to the inherited paging settings.
 */
using SelvoRio.Common.Models;

namespace SelvoRio.Application.Contracts.Bussiness.Request
{
    public class BlogFilter : PagedQueryModel
    {
        public string? Keyword { get; set; }
        public Guid? BlogCategoryId { get; set; }
    }
}
