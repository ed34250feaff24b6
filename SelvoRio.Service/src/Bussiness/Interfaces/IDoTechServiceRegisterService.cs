/*
 * Adds export of tech service registrations matching a TechServiceRegisterFilter, returning a
 * FileUploadResultInfo rather than the rows themselves.
 */
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Service.Base;

namespace SelvoRio.Service.Bussiness.Interfaces
{
    public interface IDoTechServiceRegisterService : IBaseService<DoTechServiceRegister>
    {
        FileUploadResultInfo Export(TechServiceRegisterFilter filter);
    }
}
