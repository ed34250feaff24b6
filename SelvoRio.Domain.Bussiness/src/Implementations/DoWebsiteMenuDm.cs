/*
 * Manages navigation menus and their links; a link opens a submenu when that submenu's ParentId
 * holds the link's Id. GetAll loads every menu with its links ordered by Position, works out each
 * submenu's parent titles and marks each link with the menu it opens, and GetMenuByCode builds on
 * that result. Every Insert, Update and Delete clears all cached page output before the base save
 * runs.
 */
using System.Collections.Generic;
using System.Linq;
using SelvoRio.Common.MemoryCache;
using SelvoRio.Domain.Base;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Repository;

namespace SelvoRio.Domain.Bussiness.Implementations
{
    public sealed class DoWebsiteMenuDm : BaseDomain<DoWebsiteMenu>, IDoWebsiteMenuDm
    {
        private readonly IRepository<DoWebsiteLink> _doWebsiteLinkRep;
        private readonly IReponseOutputMemoryCache _reponseOutputMemoryCache;

        public DoWebsiteMenuDm(IRepository<DoWebsiteMenu> rep,
            IRepository<DoWebsiteLink> doWebsiteLinkRep,
            IReponseOutputMemoryCache reponseOutputMemoryCache) : base(rep)
        {
            _doWebsiteLinkRep = doWebsiteLinkRep;
            _reponseOutputMemoryCache = reponseOutputMemoryCache;
        }

        /// <summary>
        /// Climbs towards the root: it finds the one menu that owns the link named by ParentId,
        /// adds that menu's title, and recurses while that menu has a ParentId of its own. E.g. A
        /// has link L1, B has ParentId L1 and link L2, and C has ParentId L2: for C it returns
        /// ["B", "A"]. Single throws if no menu, or more than one, owns the link.
        /// </summary>
        private IList<string> FindMenuParent(DoWebsiteMenu menuItem, IList<DoWebsiteMenu> data)
        {
            var result = new List<string>();
            var findItem = data.Single(p => p.DoWebsiteLinks.Any(a => a.Id == menuItem.ParentId));
            result.Add(findItem.Title);
            if (findItem.ParentId != null)
            {
                result.AddRange(FindMenuParent(findItem, data));
            }

            return result.ToList();
        }

        /// <summary>
        /// Collects the ids of all menus below a menu, depth first: the menus whose ParentId is one
        /// of its link ids, then each of their descendants. With the menus above, for A it returns
        /// [B's Id, C's Id]; a menu with no submenus gives an empty list.
        /// </summary>
        private IList<System.Guid> FindMenuChild(System.Guid menuId)
        {
            var result = new List<System.Guid>();
            var links = _doWebsiteLinkRep.Where(p => p.WebsiteMenuId == menuId).ToList();
            var menuLinkIds = links.Select(s => s.Id).ToArray();
            var firstMenuList = _rep.Where(p => menuLinkIds.Contains(p.ParentId ?? System.Guid.Empty)).ToList();
            if (firstMenuList.Any())
            {
                result.AddRange(firstMenuList.Select(s=>s.Id));
                foreach (var item in firstMenuList)
                {
                    result.AddRange(FindMenuChild(item.Id));
                }
            }

            return result;
        }

        public override DoWebsiteMenu GetById(System.Guid id)
        {
            var result = _rep.Include(i => i.DoWebsiteLinks).Single(s => s.Id == id);
            result.DoWebsiteLinks = result.DoWebsiteLinks.OrderBy(o => o.Position).ToList();
            return result;
        }

        public override IList<DoWebsiteMenu> GetAll()
        {
            var result = _rep.Include(i => i.DoWebsiteLinks).ToList();
            foreach (var item in result)
            {
                item.DoWebsiteLinks = item.DoWebsiteLinks.OrderBy(o => o.Position).ToList();
            }

            var hasParents = result.Where(p => p.ParentId != null);
            foreach (var item in hasParents)
            {
                // The titles are sorted in descending order by title, not kept in the order they
                // were climbed.
                item.Parents = FindMenuParent(item, result).OrderByDescending(o => o).ToList();
            }

            // Each link that a submenu names as its ParentId gets that submenu's Id as ChildId; if
            // several submenus name the same link, the first one wins.
            var linkParentIds = hasParents.Select(s => s.ParentId).ToArray();
            var updateLinkMenus = result.SelectMany(s => s.DoWebsiteLinks).Where(p => linkParentIds.Contains(p.Id)).ToList();
            foreach (var item in updateLinkMenus)
            {
                item.ChildId = hasParents.First(s => s.ParentId == item.Id).Id;
            }

            return result.OrderBy(o => o.CreatedDate).ToList();
        }

        public override int Update(DoWebsiteMenu entity)
        {
            // Links with an empty Id are inserted as new, the rest are updated, and stored links
            // of this menu that are missing from the submission are deleted, all before a single
            // SaveChanges call.
            var newLinks = entity.DoWebsiteLinks.Where(p => p.Id == System.Guid.Empty).ToList();
            var links = entity.DoWebsiteLinks.Where(p => p.Id != System.Guid.Empty).ToList();
            var linkUpdateIds = links.Select(s => s.Id).ToArray();
            var linksDelete = _doWebsiteLinkRep.Where(p => p.WebsiteMenuId == entity.Id && !linkUpdateIds.Contains(p.Id)).ToList();

            _doWebsiteLinkRep.Insert(newLinks);
            _doWebsiteLinkRep.Update(links);
            _doWebsiteLinkRep.Delete(linksDelete);
            _rep.Update(entity);

            _reponseOutputMemoryCache.ClearAllCache();
            return SaveChanges();
        }

        public override int Delete(IEnumerable<DoWebsiteMenu> entities)
        {
            // Each menu is removed together with every submenu below it; descendants are added as
            // new objects carrying only their Id.
            var deleteList = new List<DoWebsiteMenu>();
            foreach (var item in entities)
            {
                var childes = FindMenuChild(item.Id).Select(s => new DoWebsiteMenu
                {
                    Id = s
                });
                deleteList.Add(item);
                deleteList.AddRange(childes);
            }

            _reponseOutputMemoryCache.ClearAllCache();
            return base.Delete(deleteList);
        }

        public DoWebsiteMenu GetMenuByCode(string menuCode)
        {
           // Every menu is loaded and linked first; the first one with a matching code is used, or
           // null is returned. Only this menu's links get MenuChild, and links inside the attached
           // submenus keep just their ChildId.
           var menus = GetAll();
           var firstMenu = menus.FirstOrDefault(f => f.Code == menuCode);
           if (firstMenu == null)
           {
               return null;
           }
           firstMenu.DoWebsiteLinks.ToList().ForEach(m =>
           {
               if (m.ChildId != null)
               {
                   m.MenuChild = menus.SingleOrDefault(x => x.Id == m.ChildId);
               }
           });
            return firstMenu;
        }

        public override int Insert(DoWebsiteMenu entity)
        {
            _reponseOutputMemoryCache.ClearAllCache();
            return base.Insert(entity);
        }
    }
}
