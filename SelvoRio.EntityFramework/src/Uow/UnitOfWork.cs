/*
 * Hands out one cached Repository<T> per entity type, all built on the single DbContext it
 * receives, so changes staged through any of them are saved in one call. SaveChange and
 * SaveChanges both run the synchronous save, and SaveChangeAsync runs the asynchronous one.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Repository;

namespace SelvoRio.Domain.Uow
{
    public class UnitOfWork : IUnitOfWork
    {
        private readonly Dictionary<Type, object> _repositories = new();

        public UnitOfWork(SelvoRioDbContext dbContext)
        {
            DbContext = dbContext;
        }

        public SelvoRioDbContext DbContext { get; }

        public IRepository<T> Repository<T>() where T : class
        {
            if (!_repositories.TryGetValue(typeof(T), out var repository))
                _repositories[typeof(T)] = repository = new Repository<T>(DbContext);
            return (IRepository<T>)repository;
        }

        public int SaveChange() => DbContext.SaveChanges();

        public int SaveChanges() => DbContext.SaveChanges();

        public Task<int> SaveChangeAsync() => DbContext.SaveChangesAsync();
    }
}
