/*
 * Carries the list of provinces and one page of stores, each store held as a Contact, beside the
 * header and footer.
 */
using SelvoRio.Common.Models;
using SelvoRio.Common.ViewModels;
using SelvoRio.Service.Models.Base;
using System.Collections.Generic;

    namespace SelvoRio.Models.PageViewModels
{
    public class StorePageViewModel : BasePageViewModel
    {
        public IList<Province> Provinces { get; set; }
        public PagedList<Contact> Stores { get; set; }
    }
}
