/*
 * Registers AutoMapper maps when the profile is constructed. Customers and view search conditions
 * map both ways, while users and roles map only from entity to DTO.
 */
using AutoMapper;
using SelvoRio.Application.Contracts.Bussiness.Dtos;
using SelvoRio.Application.Contracts.Systems.Dto;
using SelvoRio.Application.Contracts.Systems.RequestModels;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts
{
    public class MappingProfile : Profile
    {
        public MappingProfile()
        {
            // This map runs only from entity to DTO, so a UserProfile cannot be mapped back onto a
            // CoreUser here.
            CreateMap<CoreUser, UserProfile>();

            CreateMap<CoreRole, RoleDto>();

            CreateMap<DoCustomer, CustomerDto>();
            CreateMap<CustomerDto, DoCustomer>();
            CreateMap<CoreViewSearchCondition, ViewSearchConditionModel>();
            CreateMap<ViewSearchConditionModel, CoreViewSearchCondition>();
        }
    }
}
