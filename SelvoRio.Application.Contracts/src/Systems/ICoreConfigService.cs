/*
 * Configuration contract that returns the app config directly, lists config groups inside a
 * ResultModel, and exposes GenerateExternalUsers, which takes no input.
 */
using System.Collections.Generic;
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts.Systems;

public interface ICoreConfigService : IBaseApplicationService<CoreConfig>
{
    ConfigData GetAppConfig();
    ResultModel<List<CoreConfigGroup>> GetConfigGroup();

    ResultModel GenerateExternalUsers();
}
