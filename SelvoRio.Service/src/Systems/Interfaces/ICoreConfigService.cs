/*
 * Adds a call that returns the application configuration as one ConfigData object, beside the
 * generic CoreConfig operations.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Service.Base;

namespace SelvoRio.Service.Systems.Interfaces
{
    public interface ICoreConfigService : IBaseService<CoreConfig>
    {
        ConfigData GetAppConfig();
    }
}
