/*
 * Looks up mail templates by code and returns the replacement entries defined in
 * MailTemplateConstants.
 */
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Models;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;
using System.Collections.Generic;
using System.Linq;

namespace SelvoRio.Application.Bussiness;

public sealed class DoMailTemplateService : BaseApplicationService<DoMailTemplate>, IDoMailTemplateService
{
    public DoMailTemplateService(IUnitOfWork uow, IUserManager userManager) : base(uow, userManager)
    {
    }

    public DoMailTemplate?  GetMailTemplateByCode(string code)
    {
        // Exact code match on an untracked query; returns null when no template has the code.
        return _uow.Repository<DoMailTemplate>().TableNoTracking.FirstOrDefault(x => x.Code == code);
    }

    public ResultModel<List<MailTemplateReplacementDto>> GetMailTemplateReplacements()
    {
        // Served from a constant list, with no database access.
        return ReturnResultModel(MailTemplateConstants.MailTemplateReplacements);

    }
}
