/*
 * Holds the footer parts: a banner, a logo, two footer menus, a social menu, the head office
 * contact and two analytics strings. The MapTo methods turn entity objects into view types through
 * the given AutoMapper instance and store the result, so a caller can fill the footer one part at
 * a time, in any order. Logo and the analytics strings have no mapper and are set directly.
 */
using AutoMapper;
using SelvoRio.Common.ViewModels;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Service.Models.Base
{
    public class FooterViewModel
    {
        public Banner Banner { get; set; }
        public string Logo { get; set; }
        public WebsiteMenu MenuFooterFirst { get; set; }
        public WebsiteMenu MenuFooterSecond { get; set; }
        public WebsiteMenu MenuSocial { get; set; }
        public Contact HeadOffice { get; set; }
        public string FacebookAnalysis { get; set; }
        public string GoogleAnalysis { get; set; }
        /// <summary>
        /// Each call replaces the property outright, so calling it twice keeps only the last mapped
        /// value.
        /// </summary>
        public void MapToBanner(IMapper mapper, DoBanner source) => Banner = mapper.Map<Banner>(source);
        public void MapToMenuFooterFirst(IMapper mapper, DoWebsiteMenu source) => MenuFooterFirst = mapper.Map<WebsiteMenu>(source);
        public void MapToMenuFooterSecond(IMapper mapper, DoWebsiteMenu source) => MenuFooterSecond = mapper.Map<WebsiteMenu>(source);
        public void MapToMenuSocial(IMapper mapper, DoWebsiteMenu source) => MenuSocial = mapper.Map<WebsiteMenu>(source);
        public void MapToHeadOffice(IMapper mapper, DoContact source) => HeadOffice = mapper.Map<Contact>(source);
    }
}
