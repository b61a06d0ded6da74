/*
 * Per-table access contract: caller-written queries for reads and Execute, entity-driven writes,
 * and Add returns the new key.
 */
using Dapper;

namespace CYRAREL.ADV.Infrastructure.Interfaces
{
    public interface IGenericRepository<T> where T : class
    {
        T? Get(CommandDefinition command);
        IEnumerable<T> GetAll(CommandDefinition command);
        long Add(T entity);
        void Update(T entity);
        void Delete(T entity);
        void Execute(CommandDefinition command);
    }
}
