/*
 * Service for event log entities, built on the shared base with the unit of work and user manager,
 * and holding an AutoMapper mapper.
 */
using AutoMapper;
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Systems;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Service.Systems.Implementations;

public sealed class CoreEventLogService : BaseApplicationService<CoreEventLog>, ICoreEventLogService
{
    private readonly IMapper _mapper;
    public CoreEventLogService(IUnitOfWork uow, IUserManager userManager, IMapper mapper) : base(uow, userManager)
    {
        _mapper = mapper;
    }
}
