/*
 * Mail template contract that looks up one template by code, returned without a ResultModel, and
 * lists the replacement entries templates may use.
 */
using System.Collections.Generic;
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts.Bussiness;

public interface IDoMailTemplateService : IBaseApplicationService<DoMailTemplate>
{
    DoMailTemplate GetMailTemplateByCode(string code);
    ResultModel<List<MailTemplateReplacementDto>> GetMailTemplateReplacements();
}
