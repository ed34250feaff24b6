/*
 * Contract for repositories that share one DbContext and save their staged changes together.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Repository;

namespace SelvoRio.Domain.Uow
{
    public interface IUnitOfWork
    {
        SelvoRioDbContext DbContext { get; }
        IRepository<T> Repository<T>() where T : class;
        int SaveChange();
        int SaveChanges();
        Task<int> SaveChangeAsync();
    }
}
