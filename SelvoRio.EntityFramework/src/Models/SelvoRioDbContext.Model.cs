/*
 * Defines the model shared by the entity classes: one DbSet per table, the composite keys, keyless
 * result types for the procedure functions, and column types applied to the whole model last.
 * Procedure calls go through one PostgreSqlDbContextProcedures created per context on first use.
 * Both save paths stamp a fresh RowVersion on added and modified entities before EF writes them.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace SelvoRio.EntityFramework.Models
{
    // The one EF model of both programs, on PostgreSQL (Npgsql). Text columns are citext so that
    // comparisons and LIKE stay case-insensitive as on SQL Server; datetime columns hold DateTime.Now
    // as timestamp without time zone; the stored procedures run as the PostgreSQL functions of
    // SelvoRioDbContext.sql.
    public partial class SelvoRioDbContext : DbContext
    {
        /// <summary>
        /// Null until Procedures is first read; then it is kept for the life of this context.
        /// </summary>
        private ISelvoRioDbContextProcedures _procedures;

        public SelvoRioDbContext(DbContextOptions<SelvoRioDbContext> options) : base(options)
        {
        }

        /// <summary>
        /// ??= builds the object once and then reuses it; its queries run through this context, so
        /// they share its connection and transaction.
        /// </summary>
        public virtual ISelvoRioDbContextProcedures Procedures => _procedures ??= new PostgreSqlDbContextProcedures(this);

        /// <summary>
        /// Each DbSet adds its entity type to the model, and OnModelCreating's column-type loop
        /// then reaches every one of them.
        /// </summary>
        public virtual DbSet<CoreColumn> CoreColumns { get; set; }
        public virtual DbSet<CoreConfig> CoreConfigs { get; set; }
        public virtual DbSet<CoreConfigGroup> CoreConfigGroups { get; set; }
        public virtual DbSet<CoreCredential> CoreCredentials { get; set; }
        public virtual DbSet<CoreDataType> CoreDataTypes { get; set; }
        public virtual DbSet<CoreEnum> CoreEnums { get; set; }
        public virtual DbSet<CoreEnumValue> CoreEnumValues { get; set; }
        public virtual DbSet<CoreEventLog> CoreEventLogs { get; set; }
        public virtual DbSet<CoreMenu> CoreMenus { get; set; }
        public virtual DbSet<CoreModule> CoreModules { get; set; }
        public virtual DbSet<CorePermission> CorePermissions { get; set; }
        public virtual DbSet<CoreRole> CoreRoles { get; set; }
        public virtual DbSet<CoreRoleModulePermission> CoreRoleModulePermissions { get; set; }
        public virtual DbSet<CoreTable> CoreTables { get; set; }
        public virtual DbSet<CoreUser> CoreUsers { get; set; }
        public virtual DbSet<CoreUserRole> CoreUserRoles { get; set; }
        public virtual DbSet<CoreView> CoreViews { get; set; }
        public virtual DbSet<CoreViewColumn> CoreViewColumns { get; set; }
        public virtual DbSet<CoreViewSearchCondition> CoreViewSearchConditions { get; set; }
        public virtual DbSet<DoAttribute> DoAttributes { get; set; }
        public virtual DbSet<DoBanner> DoBanners { get; set; }
        public virtual DbSet<DoBannerDetail> DoBannerDetails { get; set; }
        public virtual DbSet<DoBlog> DoBlogs { get; set; }
        public virtual DbSet<DoBlogCategory> DoBlogCategories { get; set; }
        public virtual DbSet<DoContact> DoContacts { get; set; }
        public virtual DbSet<DoCustomer> DoCustomers { get; set; }
        public virtual DbSet<DoCustomerContact> DoCustomerContacts { get; set; }
        public virtual DbSet<DoCustomerInvoiceAccount> DoCustomerInvoiceAccounts { get; set; }
        public virtual DbSet<DoDataService> DoDataServices { get; set; }
        public virtual DbSet<DoDataServiceDetail> DoDataServiceDetails { get; set; }
        public virtual DbSet<DoDescription> DoDescriptions { get; set; }
        public virtual DbSet<DoDistrict> DoDistricts { get; set; }
        public virtual DbSet<DoHotline> DoHotlines { get; set; }
        public virtual DbSet<DoMailTemplate> DoMailTemplates { get; set; }
        public virtual DbSet<DoOrder> DoOrders { get; set; }
        public virtual DbSet<DoOrderDetail> DoOrderDetails { get; set; }
        public virtual DbSet<DoPaymentTransaction> DoPaymentTransactions { get; set; }
        public virtual DbSet<DoProduct> DoProducts { get; set; }
        public virtual DbSet<DoProductAttribute> DoProductAttributes { get; set; }
        public virtual DbSet<DoProductDescription> DoProductDescriptions { get; set; }
        public virtual DbSet<DoProductImage> DoProductImages { get; set; }
        public virtual DbSet<DoProductItem> DoProductItems { get; set; }
        public virtual DbSet<DoProductType> DoProductTypes { get; set; }
        public virtual DbSet<DoProvince> DoProvinces { get; set; }
        public virtual DbSet<DoPublicHoliday> DoPublicHolidaies { get; set; }
        public virtual DbSet<DoPublicHolidayDetail> DoPublicHolidayDetails { get; set; }
        public virtual DbSet<DoRecruitment> DoRecruitments { get; set; }
        public virtual DbSet<DoRefundRequest> DoRefundRequests { get; set; }
        public virtual DbSet<DoRefundRequestDetail> DoRefundRequestDetails { get; set; }
        public virtual DbSet<DoRefundRequestExpense> DoRefundRequestExpenses { get; set; }
        public virtual DbSet<DoSaleOrder> DoSaleOrders { get; set; }
        public virtual DbSet<DoSaleOrderCreditNote> DoSaleOrderCreditNotes { get; set; }
        public virtual DbSet<DoSaleOrderCreditNoteAttachment> DoSaleOrderCreditNoteAttachments { get; set; }
        public virtual DbSet<DoSaleOrderCreditNoteDetail> DoSaleOrderCreditNoteDetails { get; set; }
        public virtual DbSet<DoSaleOrderCreditNoteReceiption> DoSaleOrderCreditNoteReceiptions { get; set; }
        public virtual DbSet<DoSaleOrderCutAndPressSealServiceRegistration> DoSaleOrderCutAndPressSealServiceRegistrations { get; set; }
        public virtual DbSet<DoSaleOrderCutAndPressSealServiceRegistrationDetailLine> DoSaleOrderCutAndPressSealServiceRegistrationDetailLines { get; set; }
        public virtual DbSet<DoSaleOrderDetailLine> DoSaleOrderDetailLines { get; set; }
        public virtual DbSet<DoSaleOrderForkliftServiceRegistration> DoSaleOrderForkliftServiceRegistrations { get; set; }
        public virtual DbSet<DoSaleOrderFumigationRegistration> DoSaleOrderFumigationRegistrations { get; set; }
        public virtual DbSet<DoSaleOrderFumigationRegistrationDetailIso> DoSaleOrderFumigationRegistrationDetailIsos { get; set; }
        public virtual DbSet<DoSaleOrderGateServiceRegistration> DoSaleOrderGateServiceRegistrations { get; set; }
        public virtual DbSet<DoSaleOrderGateServiceRegistrationDetailLine> DoSaleOrderGateServiceRegistrationDetailLines { get; set; }
        public virtual DbSet<DoSaleOrderInspection> DoSaleOrderInspections { get; set; }
        public virtual DbSet<DoSaleOrderInspectionDetailIso> DoSaleOrderInspectionDetailIsos { get; set; }
        public virtual DbSet<DoSaleOrderInvoice> DoSaleOrderInvoices { get; set; }
        public virtual DbSet<DoSaleOrderInvoiceInformation> DoSaleOrderInvoiceInformations { get; set; }
        public virtual DbSet<DoSaleOrderReceiption> DoSaleOrderReceiptions { get; set; }
        public virtual DbSet<DoSaleOrderReceivingEmptyContainer> DoSaleOrderReceivingEmptyContainers { get; set; }
        public virtual DbSet<DoSaleOrderReceivingEmptyContainerDetailIso> DoSaleOrderReceivingEmptyContainerDetailIsos { get; set; }
        public virtual DbSet<DoSaleOrderReceivingShippingContainer> DoSaleOrderReceivingShippingContainers { get; set; }
        public virtual DbSet<DoSaleOrderReceivingShippingContainerDetailColdContainer> DoSaleOrderReceivingShippingContainerDetailColdContainers { get; set; }
        public virtual DbSet<DoSaleOrderReceivingShippingContainerDetailDangerousOfGood> DoSaleOrderReceivingShippingContainerDetailDangerousOfGoods { get; set; }
        public virtual DbSet<DoSaleOrderReceivingShippingContainerDetailIso> DoSaleOrderReceivingShippingContainerDetailIsos { get; set; }
        public virtual DbSet<DoSaleOrderReceivingShippingContainerDetailOutOfGauge> DoSaleOrderReceivingShippingContainerDetailOutOfGauges { get; set; }
        public virtual DbSet<DoSaleOrderRequestInfoHistory> DoSaleOrderRequestInfoHistories { get; set; }
        public virtual DbSet<DoSaleOrderSealServiceRegistration> DoSaleOrderSealServiceRegistrations { get; set; }
        public virtual DbSet<DoSaleOrderSealServiceRegistrationDetailLine> DoSaleOrderSealServiceRegistrationDetailLines { get; set; }
        public virtual DbSet<DoSaleOrderService> DoSaleOrderServices { get; set; }
        public virtual DbSet<DoSaleOrderUnloadingEmptyContainer> DoSaleOrderUnloadingEmptyContainers { get; set; }
        public virtual DbSet<DoSaleOrderUnloadingEmptyContainerDetailIso> DoSaleOrderUnloadingEmptyContainerDetailIsos { get; set; }
        public virtual DbSet<DoSaleOrderUnloadingShippingContainer> DoSaleOrderUnloadingShippingContainers { get; set; }
        public virtual DbSet<DoSaleOrderUnloadingShippingContainerDetailColdContainer> DoSaleOrderUnloadingShippingContainerDetailColdContainers { get; set; }
        public virtual DbSet<DoSaleOrderUnloadingShippingContainerDetailDangerousOfGood> DoSaleOrderUnloadingShippingContainerDetailDangerousOfGoods { get; set; }
        public virtual DbSet<DoSaleOrderUnloadingShippingContainerDetailIso> DoSaleOrderUnloadingShippingContainerDetailIsos { get; set; }
        public virtual DbSet<DoSaleOrderUnloadingShippingContainerDetailOutOfGauge> DoSaleOrderUnloadingShippingContainerDetailOutOfGauges { get; set; }
        public virtual DbSet<DoService> DoServices { get; set; }
        public virtual DbSet<DoSinglePage> DoSinglePages { get; set; }
        public virtual DbSet<DoSystemLog> DoSystemLogs { get; set; }
        public virtual DbSet<DoTechService> DoTechServices { get; set; }
        public virtual DbSet<DoTechServiceImage> DoTechServiceImages { get; set; }
        public virtual DbSet<DoTechServiceRegister> DoTechServiceRegisters { get; set; }
        public virtual DbSet<DoType> DoTypes { get; set; }
        public virtual DbSet<DoWard> DoWards { get; set; }
        public virtual DbSet<DoWebsiteLink> DoWebsiteLinks { get; set; }
        public virtual DbSet<DoWebsiteMenu> DoWebsiteMenus { get; set; }

        /// <summary>
        /// Explicit setup comes first and the column-type loop last, so the loop also sees the
        /// result types registered here. Its SetColumnType overrides attribute types such as
        /// datetime or Unicode(false).
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Declares the citext extension in the model, so schema creation adds it before the
            // tables whose columns use it.
            modelBuilder.HasPostgresExtension("citext");
            // Composite key: a second row with the same UserId and RoleId breaks the key, so a
            // user cannot hold the same role twice.
            modelBuilder.Entity<CoreUserRole>().HasKey(e => new { e.UserId, e.RoleId });
            // Three-part key: a role can hold each permission on each module only once.
            modelBuilder.Entity<CoreRoleModulePermission>().HasKey(e => new { e.RoleId, e.ModuleId, e.PermissionId });
            // HasNoKey allows rows without a key, and ToView(null) maps the type to no table or
            // view, so schema creation builds nothing for it and only FromSqlRaw fills it. The
            // same two calls follow for each of the six result types.
            modelBuilder.Entity<sp_GenerateExpenseCodeResult>().HasNoKey().ToView(null);
            modelBuilder.Entity<sp_GenerateInvoiceCodeResult>().HasNoKey().ToView(null);
            modelBuilder.Entity<sp_GenerateReceiptCodeResult>().HasNoKey().ToView(null);
            modelBuilder.Entity<sp_GenerateRefundRequestCodeResult>().HasNoKey().ToView(null);
            modelBuilder.Entity<sp_GenerateSaleOrderCodeResult>().HasNoKey().ToView(null);
            modelBuilder.Entity<sp_GetMenusResult>().HasNoKey().ToView(null);

            // Goes over every property of every entity type; types other than string, DateTime and
            // DateTime? keep the column types set by their attributes or by the provider.
            foreach (var property in modelBuilder.Model.GetEntityTypes().SelectMany(t => t.GetProperties()))
            {
                // Each string becomes citext whatever its attributes say, so a filter on abc also
                // matches ABC.
                if (property.ClrType == typeof(string))
                    property.SetColumnType("citext");
                else if (property.ClrType == typeof(DateTime) || property.ClrType == typeof(DateTime?))
                {
                    // Local time, as DateTime.Now writes it; a date a client sends with a Z is turned to local time.
                    property.SetColumnType("timestamp without time zone");
                    // DateTime properties get LocalTime and DateTime? properties get
                    // NullableLocalTime.
                    property.SetValueConverter(property.ClrType == typeof(DateTime) ? LocalTime : NullableLocalTime);
                }
            }
        }

        /// <summary>
        /// On write, only Utc values are moved to the server's local zone; Local and Unspecified
        /// values pass unchanged. On a server at UTC+7, a Utc 03:00 is stored as 10:00, and an
        /// Unspecified 03:00 stays 03:00. Values are read back unchanged.
        /// </summary>
        private static readonly ValueConverter<DateTime, DateTime> LocalTime = new(v => v.Kind == DateTimeKind.Utc ? v.ToLocalTime() : v, v => v);
        /// <summary>
        /// Null fails HasValue and stays null; only a non-null Utc value is shifted.
        /// </summary>
        private static readonly ValueConverter<DateTime?, DateTime?> NullableLocalTime = new(v => v.HasValue && v.Value.Kind == DateTimeKind.Utc ? v.Value.ToLocalTime() : v, v => v);

        // SQL Server keeps rowversion columns itself; here every save of a row gives it a new version.
        public override int SaveChanges(bool acceptAllChangesOnSuccess)
        {
            // Versions are set before the base save, so they go out in the same statements.
            // DbContext's parameterless SaveChanges also ends up in this overload.
            NewRowVersions();
            return base.SaveChanges(acceptAllChangesOnSuccess);
        }

        /// <summary>
        /// As in SaveChanges, versions are stamped synchronously before the save task starts.
        /// </summary>
        public override Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess, CancellationToken cancellationToken = default)
        {
            NewRowVersions();
            return base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken);
        }

        /// <summary>
        /// Entries() first runs change detection when it is switched on, so plain property edits
        /// count as Modified. Deleted and Unchanged entries keep their version. A new version is
        /// the 16 bytes of a new Guid, which can be compared for equality but not for order.
        /// </summary>
        private void NewRowVersions()
        {
            foreach (var entry in ChangeTracker.Entries().Where(e => e.State == EntityState.Added || e.State == EntityState.Modified))
            {
                // Looked up by the exact name RowVersion; entities without it are skipped, and
                // where it exists it must accept a byte[].
                var rowVersion = entry.Metadata.FindProperty("RowVersion");
                if (rowVersion != null)
                    entry.Property(rowVersion.Name).CurrentValue = Guid.NewGuid().ToByteArray();
            }
        }
    }
}
