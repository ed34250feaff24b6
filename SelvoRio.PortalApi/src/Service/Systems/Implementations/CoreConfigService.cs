/*
 * Configuration rows (CoreConfig) and their groups. GetAppConfig pours the rows into ConfigData by
 * name, decrypting those flagged IsNeedEncrypt. GenerateExternalUsers gives every customer that has
 * none an external sign-in (identifier: its tax code, else its account) with a random password;
 * ResetPassword then mails the customer a password of its own. A flagged value is saved encrypted, as
 * the website's config service saves it: a new one always, an updated one unless it is the encrypted
 * value already stored.
 */
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Systems;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Models;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Service.Systems.Implementations;

public sealed class CoreConfigService : BaseApplicationService<CoreConfig>, ICoreConfigService
{
    public CoreConfigService(IUnitOfWork uow, IUserManager userManager) : base(uow, userManager)
    {
    }

    public ConfigData GetAppConfig()
    {
        var config = new ConfigData();
        foreach (var row in _uow.Repository<CoreConfig>().TableNoTracking.ToList())
        {
            var property = typeof(ConfigData).GetProperty(row.Name ?? string.Empty);
            if (property != null && property.CanWrite)
                property.SetValue(config, row.IsNeedEncrypt && !string.IsNullOrEmpty(row.Value) ? EncryptHelper.StringDecrypt(row.Value) : row.Value);
        }
        return config;
    }

    public override ResultModel<CoreConfig> Insert(CoreConfig entity)
    {
        if (entity.IsNeedEncrypt && entity.Value != null)
            entity.Value = EncryptHelper.StringEncrypt(entity.Value);
        return base.Insert(entity);
    }

    public override ResultModel<CoreConfig> Update(CoreConfig entity)
    {
        // Only the encrypted value already stored is kept as it is; any other value is encrypted.
        var stored = _uow.Repository<CoreConfig>().TableNoTracking.SingleOrDefault(x => x.Id == entity.Id);
        if (entity.IsNeedEncrypt && entity.Value != null && !(stored != null && stored.IsNeedEncrypt && stored.Value == entity.Value))
            entity.Value = EncryptHelper.StringEncrypt(entity.Value);
        return base.Update(entity);
    }

    public ResultModel<List<CoreConfigGroup>> GetConfigGroup()
    {
        return ReturnResultModel(_uow.Repository<CoreConfigGroup>().TableNoTracking.ToList());
    }

    public ResultModel GenerateExternalUsers()
    {
        var customers = _uow.Repository<DoCustomer>().TableNoTracking.Where(x => !x.CoreUsers.Any()).ToList();
        var identifiers = _uow.Repository<CoreCredential>().TableNoTracking.Select(x => x.Identifier.ToLower()).ToHashSet();
        var created = 0;
        foreach (var customer in customers)
        {
            var identifier = string.IsNullOrWhiteSpace(customer.TaxExemptNumber) ? customer.CustomerAccount : customer.TaxExemptNumber;
            if (string.IsNullOrWhiteSpace(identifier) || !identifiers.Add(identifier.ToLower()))
                continue;
            var user = new CoreUser
            {
                Id = Guid.NewGuid(),
                Name = customer.OrganizationName,
                Email = customer.Email,
                Tel = customer.PhoneNumber,
                Address = customer.FullPrimaryAddress,
                IsExternal = true,
                CustomerId = customer.Id
            };
            user.CoreCredentials.Add(new CoreCredential { Id = Guid.NewGuid(), Identifier = identifier, Secret = EncryptHelper.Hash(EncryptHelper.RandomPassword()) });
            SetAuditFields(user);
            SetAuditFields(user.CoreCredentials.First());
            _uow.Repository<CoreUser>().Insert(user);
            created++;
        }
        _uow.SaveChange();
        return ReturnResultModel(ResultStatus.SUCCESS, new[] { $"{created} external users created" });
    }
}
