/*
 * Blog category service that adds no members of its own: every operation it offers comes from the
 * generic base service, which it builds from the unit of work and user manager.
 */
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Constants;
using SelvoRio.Common.Extentions;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Models;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SelvoRio.Application.Bussiness;

public sealed class DoBlogCategoryService : BaseApplicationService<DoBlogCategory>, IDoBlogCategoryService
{
    public DoBlogCategoryService(IUnitOfWork uow, IUserManager userManager) : base(uow, userManager)
    {
    }
}
