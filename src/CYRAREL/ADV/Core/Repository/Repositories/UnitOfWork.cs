/*
 * Groups a repository for each entity table, plus free-form queries, all running on one
 * IDbConnection supplied by the caller. Services reach every table through these properties, so
 * reads and writes from different repositories share that one connection. Nothing here opens or
 * closes the connection; the caller owns its lifetime.
 */
using System.Data;
using Dapper;
using CYRAREL.ADV.Infrastructure.Interfaces;
using CYRAREL.ADV.Infrastructure.Models.Database;

namespace CYRAREL.ADV.Core.Repository.Repositories
{
    /// <summary>
    /// Hands out one repository per table, all over the connection it is given. It begins no
    /// transaction, and disposing it leaves the shared connection open for the next unit of work.
    /// </summary>
    public class UnitOfWork : IUnitOfWork
    {
        /// <summary>
        /// Shared by every repository handed out, and never disposed here.
        /// </summary>
        private readonly IDbConnection _connection;

        public UnitOfWork(IDbConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Each read of a repository property builds a new GenericRepository. It holds only the
        /// connection, because its SQL text is static per entity type, so repeated reads cost one
        /// small allocation.
        /// </summary>
        public IGenericRepository<Users> UsersRepository => new GenericRepository<Users>(_connection);
        public IGenericRepository<Roles> RolesRepository => new GenericRepository<Roles>(_connection);
        public IGenericRepository<RolePermissions> RolePermissionsRepository => new GenericRepository<RolePermissions>(_connection);
        public IGenericRepository<Contacts> ContactsRepository => new GenericRepository<Contacts>(_connection);
        /// <summary>
        /// The table is named after the type, so LibraryRepository works on Libraries and
        /// MenuRepository on Menus, whatever the property is called.
        /// </summary>
        public IGenericRepository<Libraries> LibraryRepository => new GenericRepository<Libraries>(_connection);
        public IGenericRepository<Menus> MenuRepository => new GenericRepository<Menus>(_connection);
        public IGenericRepository<Appointments> AppointmentsRepository => new GenericRepository<Appointments>(_connection);
        public IGenericRepository<BlogPosts> BlogPostsRepository => new GenericRepository<BlogPosts>(_connection);
        public IGenericRepository<Customers> CustomersRepository => new GenericRepository<Customers>(_connection);
        public IGenericRepository<Estimates> EstimatesRepository => new GenericRepository<Estimates>(_connection);
        public IGenericRepository<Categories> CategoryRepository => new GenericRepository<Categories>(_connection);
        public IGenericRepository<FieldSets> FieldSetRepository => new GenericRepository<FieldSets>(_connection);
        public IGenericRepository<Fields> FieldRepository => new GenericRepository<Fields>(_connection);
        public IGenericRepository<Variants> VariantRepository => new GenericRepository<Variants>(_connection);
        public IGenericRepository<VariantOptions> VariantOptionsRepository => new GenericRepository<VariantOptions>(_connection);
        /// <summary>
        /// The Category link and detail repositories from here on each map to the table named after
        /// their own type, such as CategoryFieldSetDetails.
        /// </summary>
        public IGenericRepository<CategoryFieldSets> CategoryFieldSetRepository => new GenericRepository<CategoryFieldSets>(_connection);
        public IGenericRepository<CategoryFieldSetDetails> CategoryFieldSetDetailRepository => new GenericRepository<CategoryFieldSetDetails>(_connection);
        public IGenericRepository<CategoryGroups> CategoryGroupRepository => new GenericRepository<CategoryGroups>(_connection);
        public IGenericRepository<CategoryGroupDetails> CategoryGroupDetailRepository => new GenericRepository<CategoryGroupDetails>(_connection);
        public IGenericRepository<CategoryVariants> CategoryVariantRepository => new GenericRepository<CategoryVariants>(_connection);
        public IGenericRepository<CategoryVariantOptions> CategoryVariantOptionRepository => new GenericRepository<CategoryVariantOptions>(_connection);
        /// <summary>
        /// ProductRepository and the three after it cover products and their images, specifications
        /// and related-product rows.
        /// </summary>
        public IGenericRepository<Products> ProductRepository => new GenericRepository<Products>(_connection);
        public IGenericRepository<ProductImages> ProductImageRepository => new GenericRepository<ProductImages>(_connection);
        public IGenericRepository<ProductSpecifications> ProductSpecificationRepository => new GenericRepository<ProductSpecifications>(_connection);
        public IGenericRepository<RelatedProducts> RelatedProductRepository => new GenericRepository<RelatedProducts>(_connection);

        /// <summary>
        /// Maps rows to any T, not only the entity types, so joins can fill response shapes;
        /// parameters travel in the CommandDefinition.
        /// </summary>
        public IEnumerable<T> GetCustomList<T>(CommandDefinition command)
        {
            return _connection.Query<T>(command);
        }

        /// <summary>
        /// Runs the text with no parameters, so any value it needs must already be part of the
        /// string.
        /// </summary>
        public IEnumerable<T> GetCustomList<T>(string sql)
        {
            return _connection.Query<T>(sql);
        }

        public void Dispose()
        {
        }
    }
}
