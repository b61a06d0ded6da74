/*
 * Builds its write SQL once per entity type by reflection and runs read queries exactly as callers
 * write them. UnitOfWork creates one of these on every repository read, all over the same
 * connection.
 */
using System.Data;
using Dapper;
using CYRAREL.ADV.Infrastructure.Interfaces;

namespace CYRAREL.ADV.Core.Repository.Repositories
{
    /// <summary>
    /// Reads and writes one table through Dapper. The table is named after the entity class and
    /// its columns after the entity's properties; rows are keyed by Id.
    /// </summary>
    public class GenericRepository<T> : IGenericRepository<T> where T : class
    {
        private static readonly string Table = typeof(T).Name;
        private static readonly string[] Columns = typeof(T).GetProperties().Select(p => p.Name).Where(n => n != "Id").ToArray();
        private static readonly string InsertSql = "INSERT INTO " + Table + " (" + string.Join(", ", Columns) + ") VALUES (" + string.Join(", ", Columns.Select(c => "@" + c)) + "); SELECT SCOPE_IDENTITY()";
        private static readonly string UpdateSql = "UPDATE " + Table + " SET " + string.Join(", ", Columns.Select(c => c + " = @" + c)) + " WHERE Id = @Id";
        private readonly IDbConnection _connection;

        public GenericRepository(IDbConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Returns null when the query yields no row. The table name is not used here, so the
        /// command itself must name the table.
        /// </summary>
        public T? Get(CommandDefinition command)
        {
            return _connection.QueryFirstOrDefault<T>(command);
        }

        public IEnumerable<T> GetAll(CommandDefinition command)
        {
            return _connection.Query<T>(command);
        }

        public long Add(T entity)
        {
            return _connection.ExecuteScalar<long>(InsertSql, entity);
        }

        public void Update(T entity)
        {
            _connection.Execute(UpdateSql, entity);
        }

        public void Delete(T entity)
        {
            _connection.Execute("DELETE FROM " + Table + " WHERE Id = @Id", entity);
        }

        public void Execute(CommandDefinition command)
        {
            _connection.Execute(command);
        }
    }
}
