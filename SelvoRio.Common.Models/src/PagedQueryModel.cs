/*
 * Page index and size; if passed to PagedList, a 0 becomes page 1 or size 10.
 */
using System.ComponentModel.DataAnnotations;

namespace SelvoRio.Common.Models
{
    public class PagedQueryModel
    {

        public int PageIndex { get; set; }

        public int PageSize { get; set; }

    }
}
