using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace SelvoRio.Common.Models
{
    /// <summary>
    ///     A list of items for a specific page in a paged list.
    /// </summary>
    public class PagedList<T>
    {
        /// <summary>
        ///     Default page size
        /// </summary>
        private const int _defaultPageSize = 10;

        /// <summary>
        ///     Initializes a new instance of PaginatedList class.
        /// </summary>
        public PagedList(IQueryable<T> data, int pageIndex = 1, int pageSize = _defaultPageSize, object extendData = null)
        {
            PageIndex = pageIndex == 0 ? 1 : pageIndex;
            PageSize = pageSize == 0 ? _defaultPageSize : pageSize;
            ExtendData = extendData;
            Items = new List<T>();
            if (data != null && data.Any())
            {
                Items = ((data.Skip((PageIndex - 1) * PageSize)).Take(PageSize)).ToList();
            }

            TotalItemCount = data != null ? data.Count() : 0;
        }

        public PagedList(IEnumerable<T> data, int pageIndex = 1, int pageSize = _defaultPageSize, object extendData = null)
        {
            PageIndex = pageIndex == 0 ? 1 : pageIndex;
            PageSize = pageSize == 0 ? _defaultPageSize : pageSize;
            ExtendData = extendData;
            Items = new List<T>();
            if (data != null && data.Any())
            {
                Items = ((data.Skip((PageIndex - 1) * PageSize)).Take(PageSize)).ToList();
            }
            TotalItemCount = data != null ? data.Count() : 0;
        }

        public PagedList(int pageIndex = 1, int pageSize = _defaultPageSize)
        {
            Items = new List<T>();
            PageIndex = pageIndex == 0 ? 1 : pageIndex;
            PageSize = pageSize == 0 ? _defaultPageSize : pageSize;
            TotalItemCount = 0;
        }

        /// <summary>
        ///     Gets current subset of paged list.
        /// </summary>
        public IList<T> Items { get; set; }

        /// <summary>
        ///     Gets current page number. First page is 1.
        /// </summary>
        public int PageIndex { get; }

        /// <summary>
        ///     Gets page size.
        /// </summary>
        public int PageSize { get; }

        /// <summary>
        ///     Gets total number of subsets in a paged list.
        /// </summary>
        public int TotalItemCount { get; set; }

        /// <summary>
        ///     Bonus data that you attach to paged list.<br />
        ///     Example: Some variable have to use when load page that exist in PagedList, action<br />
        ///     PagedList.ExtendData = model
        /// </summary>
        public object ExtendData { get; set; }
    }
}
