using SelvoRio.Application.Dtos;
using SelvoRio.Application.Dtos.Bussiness;
using SelvoRio.Application.Dtos.Extensions;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts.Bussiness
{
    public interface IDoSaleOrderService : IBaseApplicationService<DoSaleOrder>
    {
    }
}
