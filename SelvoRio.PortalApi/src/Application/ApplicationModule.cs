using Autofac;
using SelvoRio.Application.Base;
using SelvoRio.Application.Bussiness;
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Application.Contracts.Systems;
using SelvoRio.OracleDB;
using SelvoRio.Service.Systems.Implementations;

namespace SelvoRio.Application;

/// <summary>
/// Autofac module that wires the application services; every binding here is resolved by interface,
/// so callers never depend on the concrete types.
/// </summary>
public class ApplicationModule : Module
{
    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);

        //Systems
        builder.RegisterType<CoreUserService>().As<ICoreUserService>().InstancePerLifetimeScope();
#if CORE_VIEW_SERVICE
        builder.RegisterType<CoreViewService>().As<ICoreViewService>().InstancePerLifetimeScope();
#endif
        builder.RegisterType<CoreMenuService>().As<ICoreMenuService>().InstancePerLifetimeScope();
        builder.RegisterType<CoreModuleService>().As<ICoreModuleService>().InstancePerLifetimeScope();
        builder.RegisterType<CoreTableService>().As<ICoreTableService>().InstancePerLifetimeScope();
        builder.RegisterType<CorePermissionService>().As<ICorePermissionService>().InstancePerLifetimeScope();
        builder.RegisterType<CoreEnumService>().As<ICoreEnumService>().InstancePerLifetimeScope();
        builder.RegisterType<CoreConfigService>().As<ICoreConfigService>().InstancePerLifetimeScope();
        builder.RegisterType<CoreEventLogService>().As<ICoreEventLogService>().InstancePerLifetimeScope();

        builder.RegisterType<DoBlogService>().As<IDoBlogService>().InstancePerLifetimeScope();
        builder.RegisterType<DoBlogCategoryService>().As<IDoBlogCategoryService>().InstancePerLifetimeScope();
        builder.RegisterType<DoCustomerService>().As<IDoCustomerService>().InstancePerLifetimeScope();
        builder.RegisterType<DoProductItemService>().As<IDoProductItemService>().InstancePerLifetimeScope();
        builder.RegisterType<DoSaleOrderService>().As<IDoSaleOrderService>().InstancePerLifetimeScope();
        builder.RegisterType<DoRefundRequestService>().As<IDoRefundRequestService>().InstancePerLifetimeScope();
        builder.RegisterType<DoReceiptService>().As<IDoReceiptService>().InstancePerLifetimeScope();
        builder.RegisterType<DoPaymentTransactionService>().As<IDoPaymentTransactionService>().InstancePerLifetimeScope();
        builder.RegisterType<DoMailTemplateService>().As<IDoMailTemplateService>().InstancePerLifetimeScope();
        builder.RegisterType<DoSystemLogService>().As<IDoSystemLogService>().InstancePerLifetimeScope();
        builder.RegisterType<DoPublicHolidayService>().As<IDoPublicHolidayService>().InstancePerLifetimeScope();
        builder.RegisterType<DoRefundRequestExpenseService>().As<IDoRefundRequestExpenseService>().InstancePerLifetimeScope();
        builder.RegisterType<DoCustomerInvoiceAccountService>().As<IDoCustomerInvoiceAccountService>().InstancePerLifetimeScope();


        // Single instance: one mail service is shared by every scope for the life of the
        // container.
        builder.RegisterType<MailService>().As<IMailService>().SingleInstance();

        // Single instance as well, so any state the context holds is shared across all requests
        // and threads.
        builder.RegisterType<OracleDbContext>().As<IOracleDbContext>().SingleInstance();
    }
}
