/*
 * Contract for sending one mail asynchronously, reporting success as a bool and accepting a
 * cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace SelvoRio.Application.Contracts.Base;

public interface IMailService
{
    Task<bool> SendAsync(MailData mailData, CancellationToken ct = default);
}
