/*
 * Manages staff and external users (CoreUser) together with their credentials and roles. Insert
 * and Update check that the first credential's identifier is unique, then hash any secrets that
 * were sent. Update also compares the sent credentials with the stored ones by Id, and the sent
 * roles with the stored ones by RoleId, queuing inserts, updates and deletes that a single
 * SaveChange commits. GetById blanks the secrets it returns. EditProfile changes the signed-in
 * user's contact fields. ResetPassword stores a random password for a user linked to a customer
 * and mails it to that customer.
 */
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts;
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Application.Contracts.Systems;
using SelvoRio.Application.Contracts.Systems.RequestModels;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Models;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Threading;
using static SelvoRio.Common.Constants.SelvoRioConstant;

namespace SelvoRio.Service.Systems.Implementations;

public sealed class CoreUserService : BaseApplicationService<CoreUser>, ICoreUserService
{
    private readonly IMailService _mailService;

    public CoreUserService(IUnitOfWork uow, IUserManager userManager, IMailService mailService) : base(uow, userManager)
    {
        _mailService = mailService;
    }

    public override string[] ValidateBeForSave(CoreUser entity)
    {
        var listMessage = new List<string>();
        // Only the first credential is checked. A user with no credentials makes First throw, so
        // callers must send at least one.
        var credential = entity.CoreCredentials.First();
        // The identifier is compared without regard to case against every stored credential except
        // this credential's own row. A new 'Admin' clashes with a stored 'admin', while re-saving
        // 'Admin' under its own Id does not. An empty identifier never clashes.
        if (_uow.Repository<CoreCredential>().TableNoTracking.Any(c =>
        credential.Id != c.Id
        && !string.IsNullOrEmpty(credential.Identifier)
        && c.Identifier.ToLower() == credential.Identifier.ToLower()))
        {
            listMessage.Add("User already existed in system.");
        }

        return listMessage.ToArray();
    }

    private string[] ValidateBeForRegister(UserRegisterRequestModel model)
    {
        var listMessage = new List<string>
        {
            
        };
        return listMessage.ToArray();
    }
    private string[] ValidateBeForUpdateInformations(CoreUser entity)
    {
        var listMessage = new List<string>();

        // Both checks always run, so a profile missing both Name and Email gets two messages.
        if (string.IsNullOrEmpty(entity.Name))
        {
            listMessage.Add("Name cannot be null.");
        }
        if (string.IsNullOrEmpty(entity.Email))
        {
            listMessage.Add("Email cannot be null.");
        }

        return listMessage.ToArray();
    }

    private ResultStatus ValidProfile(CoreUser entity)
    {
        var userFromDb = _uow.Repository<CoreUser>()
            .Include(c => c.CoreCredentials, u => u.CoreUserRoles)
            .Include(c => c.CoreUserRoles).ThenInclude(t => t.Role)
            .Single(s => s.Id == entity.Id);

        foreach (var credential in entity.CoreCredentials)
        {
            if (credential.Secret.Length == 0)
            {
                return ResultStatus.SUCCESS;
            }

            foreach (var credentialFromDb in userFromDb.CoreCredentials)
            {
                if (EncryptHelper.ValidateHash(credential.Secret, credentialFromDb.Secret))
                {
                    return ResultStatus.SUCCESS;
                }
            }
        }
        return ResultStatus.INVALID;
    }

    public override ResultModel<CoreUser> GetById(Guid id)
    {
        // Single throws when no user has the id. The user's roles come with their Role, and the
        // linked Customer is loaded too.
        var user = _uow.Repository<CoreUser>().Include(c => c.CoreCredentials, r => r.CoreUserRoles).Include(c => c.Customer).Include(c => c.CoreUserRoles).ThenInclude(t => t.Role).Single(s => s.Id == id);
        // Secrets are blanked before the user leaves the service, so no hash reaches the caller.
        // Update treats a blank secret as "keep the stored one".
        foreach (var credential in user.CoreCredentials)
        {
            credential.Secret = string.Empty;
        }

        return ReturnResultModel(user);
    }

    public override ResultModel<CoreUser> Insert(CoreUser entity)
    {
        var resultModel = new ResultModel<CoreUser>
        {
            Messages = ValidateBeForSave(entity)
        };
        // Any validation message stops the insert with INVALID.
        if (resultModel.Messages?.Length > 0)
        {
            resultModel.Status = ResultStatus.INVALID;
            return resultModel;
        }
        SetAuditFields(entity);
        foreach (var item in entity.CoreCredentials)
        {
            // Non-empty secrets are hashed; an empty one is stored as it is. Only the user itself
            // gets audit fields here.
            item.Secret = item.Secret.Length > 0 ? EncryptHelper.Hash(item.Secret) : item.Secret;
        }
        _uow.Repository<CoreUser>().Insert(entity);
        // If no rows were saved, the result is FAIL, carrying the empty validation messages.
        if (_uow.SaveChange() == 0)
        {
            resultModel.Status = ResultStatus.FAIL;
            return resultModel;
        }
        resultModel.Messages = new[] { "COMMON.MESSAGE_ADD_SUCCESS" };
        resultModel.Status = ResultStatus.SUCCESS;
        resultModel.Data = entity;
        return resultModel;
    }

    public override ResultModel<CoreUser> Update(CoreUser entity)
    {
        var resultModel = new ResultModel<CoreUser>
        {
            Messages = ValidateBeForSave(entity)
        };
        if (resultModel.Messages?.Length > 0)
        {
            resultModel.Status = ResultStatus.INVALID;
            return resultModel;
        }
        // The stored user is read with its credentials so that secrets the caller left blank can
        // be restored.
        var entityFromDb = _uow.Repository<CoreUser>().TableNoTracking.Include(c => c.CoreCredentials).Single(s => s.Id == entity.Id);

        foreach (var item in entity.CoreCredentials.ToList())
        {
            // A sent secret is a new password and gets hashed. A blank one takes the stored hash
            // of the credential with the same Id, or null for a new credential.
            if (!string.IsNullOrEmpty(item.Secret))
            {
                item.Secret = EncryptHelper.Hash(item.Secret);
            }
            else
            {
                item.Secret = entityFromDb.CoreCredentials.FirstOrDefault(f => f.Id == item.Id)?.Secret;
            }
        }

        // New credentials are the ones with an empty Id. Stored credentials of this user whose Ids
        // were not sent are deleted. For example, with A and B stored and A (blank secret) plus a
        // Guid.Empty credential with 'x' sent, A keeps its hash, the new one is inserted with the
        // hash of 'x', and B is deleted.
        var listCredentialAdd = entity.CoreCredentials.Where(p => p.Id == Guid.Empty).ToList();
        var listCredentialUpdated = entity.CoreCredentials.Where(p => p.Id != Guid.Empty).ToList();
        var credentialUpdateIds = listCredentialUpdated.Select(s => s.Id).ToArray();
        var listCredentialDeleted = _uow.Repository<CoreCredential>().TableNoTracking.Where(p => !credentialUpdateIds.Contains(p.Id) && p.UserId == entity.Id).ToList();
        _uow.Repository<CoreCredential>().Insert(listCredentialAdd);
        _uow.Repository<CoreCredential>().Update(listCredentialUpdated);
        _uow.Repository<CoreCredential>().Delete(listCredentialDeleted);

        // Roles are matched by RoleId, not by row Id. A sent RoleId missing from the stored rows
        // is added, one already present is updated, and a stored RoleId that was not sent is
        // deleted.
        var userRoleFromDb = _uow.Repository<CoreUserRole>().TableNoTracking.Where(p => p.UserId == entity.Id).ToList();
        var usserRoleAdds = entity.CoreUserRoles.Where(p => userRoleFromDb.Any(a => a.RoleId == p.RoleId) == false);
        var listUserRoleUpdated = entity.CoreUserRoles.Where(p => userRoleFromDb.Any(a => a.RoleId == p.RoleId));
        var listUserRoleDeleted = userRoleFromDb.Where(p => entity.CoreUserRoles.Any(a => a.RoleId == p.RoleId) == false);
        _uow.Repository<CoreUserRole>().Insert(usserRoleAdds);
        _uow.Repository<CoreUserRole>().Update(listUserRoleUpdated);
        _uow.Repository<CoreUserRole>().Delete(listUserRoleDeleted);

        // Credential and role rows are already queued through their own repositories, so both
        // collections are emptied before the user itself is updated and everything is saved
        // together.
        entity.CoreUserRoles.Clear();
        entity.CoreCredentials.Clear();
        _uow.Repository<CoreUser>().Update(entity);
        _uow.SaveChange();
        return ReturnResultModel(ResultStatus.SUCCESS, entity, "COMMON.MESSAGE_UPDATE_SUCCESS");
    }

    public ResultModel EditProfile(EditProfileRequestModel model)
    {
        // Only Email, Address, Tel and Name of the signed-in user change. They are set before
        // validation, so the check sees the new Name and Email.
        var currentUser = CurrentUser;
        currentUser.Email = model.Email;
        currentUser.Address = model.Address;
        currentUser.Tel = model.Tel;
        currentUser.Name = model.Name;
        var resultModel = new ResultModel
        {
            Messages = ValidateBeForUpdateInformations(currentUser)
        };
        if (resultModel.Messages?.Length > 0)
        {
            resultModel.Status = ResultStatus.INVALID;
            return resultModel;
        }
        SetAuditFields(currentUser);
        _uow.Repository<CoreUser>().Update(currentUser);
        // If no rows were saved, the result is FAIL.
        if (_uow.SaveChange() == 0)
        {
            resultModel.Status = ResultStatus.FAIL;
            return resultModel;
        }
        resultModel.Messages = new[] { "COMMON.MESSAGE_UPDATE_SUCCESS" };
        resultModel.Status = ResultStatus.SUCCESS;
        return resultModel;
    }



    public ResultModel Register(UserRegisterRequestModel model)
    {
        return new ResultModel { Messages = ValidateBeForRegister(model) };
    }

    public ResultModel ResetPassword(Guid userId)
    {
        // Fails unless the user exists and is linked to a customer, because the mail goes to that
        // customer's email.
        var user = _uow.Repository<CoreUser>().Include(x => x.Customer).FirstOrDefault(x => x.Id == userId);
        if (user is null || user.Customer is null) return ReturnResultModel(ResultStatus.FAIL);

        var passwordNew = EncryptHelper.RandomPassword();
        // The user's first credential takes the new hash. It is saved before the mail is built, so
        // a FAIL from sending still leaves the new password in place.
        var credential = _uow.Repository<CoreCredential>().Table.First(x => x.UserId == user.Id);
        credential.Secret = BCryptHashHelper.ComputeHash(passwordNew);
        _uow.Repository<CoreCredential>().Update(credential);
        _uow.SaveChange();

        // First throws when no mail template has the reset-password code.
        var mailTemplate = _uow.Repository<DoMailTemplate>().TableNoTracking.First(x => x.Code == MailTemplateConstants.ResetPassword);


        // The template's NewPassword marker is replaced by the plain password, and GetMailList
        // turns the customer's email field into the recipient list.
        var mailData = new MailData
        {
            To = EmailHelper.GetMailList(user.Customer.Email),
            Body = mailTemplate.MailContent.Replace(MailTemplateConstants.NewPassword, passwordNew),
            Subject = mailTemplate.MailSubject
        };
        // The send is waited on synchronously, and its boolean result decides between SUCCESS and
        // FAIL.
        var sent = _mailService.SendAsync(mailData, CancellationToken.None).GetAwaiter().GetResult();

        return ReturnResultModel(sent ? ResultStatus.SUCCESS : ResultStatus.FAIL);
    }
}
