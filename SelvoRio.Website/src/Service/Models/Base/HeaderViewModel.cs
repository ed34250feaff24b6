/*
 * Holds the header parts: a logo, left and right top menus, a main menu, a banner, the current and
 * host URLs and a ConfigData object. The menus and the banner are filled through MapTo methods
 * that map entity objects with the given AutoMapper instance; the logo, URLs and config are set
 * directly.
 */
using AutoMapper;
using SelvoRio.Common.ViewModels;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;

namespace SelvoRio.Service.Models.Base
{
    public class HeaderViewModel
    {
        public string Logo { get; set; }
        public WebsiteMenu TopMenuLeft { get; set; }
        public WebsiteMenu TopMenuRight { get; set; }
        public WebsiteMenu Menu { get; set; }
        public Banner Banner { get; set; }
        public string CurrentUrl { get; set; }
        public string HostUrl { get; set; }
        public ConfigData Config { get; set; }
        public void MapToTopMenuLeft(IMapper mapper, DoWebsiteMenu source) => TopMenuLeft = mapper.Map<WebsiteMenu>(source);
        public void MapToTopMenuRight(IMapper mapper, DoWebsiteMenu source) => TopMenuRight = mapper.Map<WebsiteMenu>(source);
        public void MapToMenu(IMapper mapper, DoWebsiteMenu source) => Menu = mapper.Map<WebsiteMenu>(source);
        /// <summary>
        /// Uses the same mapping as the footer banner but stores the result on the header, so the
        /// two banners are set independently.
        /// </summary>
        public void MapToBanner(IMapper mapper, DoBanner source) => Banner = mapper.Map<Banner>(source);
    }
}
