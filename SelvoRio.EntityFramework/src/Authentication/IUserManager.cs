using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Authentication.Jwt
{
    public interface IUserManager
    {
        /// <summary>Checks the credential of a CoreUser and issues its bearer token.</summary>
        Task<ResultModel<SignInResult>> SignIn(SignInModel model);

        /// <summary>The signed-in user's id, Guid.Empty for a visitor.</summary>
        Guid GetCurrentUserId();

        /// <summary>The signed-in CoreUser with its roles and credentials, tracked by the request's context; null for a visitor.</summary>
        CoreUser GetCurrentUser();
    }
}
