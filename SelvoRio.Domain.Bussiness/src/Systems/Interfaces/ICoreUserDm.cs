using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Domain.Systems.Interfaces
{
    public interface ICoreUserDm : IBaseDomain<CoreUser>
    {
        /// <summary>The staff users who are told of new website orders.</summary>
        IList<CoreUser> GetReciversForNotification();

        /// <summary>The stored (hashed) secret of this credential, null for a new one.</summary>
        string GetSecret(Guid credentialId);
    }
}
