/*
 * Declares the user service contract, adding no members to IBaseService over CoreUser.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Base;

namespace SelvoRio.Service.Systems.Interfaces
{
    public interface ICoreUserService : IBaseService<CoreUser>
    {
    }
}
