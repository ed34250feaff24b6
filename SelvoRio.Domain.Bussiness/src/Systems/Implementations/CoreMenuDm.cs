/*
 * Reads menus in two ways. GetMenus asks the stored procedure sp_GetMenus for a user's menus,
 * passing the id as a uniqueidentifier parameter named userId. GetParentMenus instead queries the
 * menu table for rows without a parent, sorted by name.
 */
using Microsoft.Data.SqlClient;
using SelvoRio.Domain.Base;
using SelvoRio.Domain.Systems.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Repository;
using System.Data;

namespace SelvoRio.Domain.Systems.Implementations
{
    public sealed class CoreMenuDm : BaseDomain<CoreMenu>, ICoreMenuDm
    {
        public CoreMenuDm(IRepository<CoreMenu> rep) : base(rep)
        {
        }

        public IList<CoreMenu> GetMenus(Guid userId)
        {
            var parameter = new SqlParameter { ParameterName = "userId", SqlDbType = SqlDbType.UniqueIdentifier, Value = userId };
            return _rep.ExcuteStoreProcedure<CoreMenu>("sp_GetMenus", parameter);
        }

        public IList<CoreMenu> GetParentMenus()
        {
            return _rep.TableNoTracking.Where(p => p.ParentId == null).OrderBy(o => o.Name).ToList();
        }
    }
}
