/*
 * User contract that adds profile editing, registration from a request model, and a password reset
 * that needs only the user's Guid.
 */
using System;
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Application.Contracts.Systems.RequestModels;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts.Systems;

public interface ICoreUserService : IBaseApplicationService<CoreUser>
{
    ResultModel EditProfile(EditProfileRequestModel entity);

    ResultModel Register(UserRegisterRequestModel model);

    ResultModel ResetPassword(Guid userId);
}
