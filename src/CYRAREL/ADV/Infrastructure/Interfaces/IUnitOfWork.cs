/*
 * Contract that services use to reach tables: one repository property per entity type and two
 * free-form query methods. It extends IDisposable so callers can wrap it in a using block.
 */
using Dapper;
using CYRAREL.ADV.Infrastructure.Models.Database;

namespace CYRAREL.ADV.Infrastructure.Interfaces
{
    public interface IUnitOfWork : IDisposable
    {
        /// <summary>
        /// Each property exposes a repository for the entity type in its generic argument;
        /// UnitOfWork returns a new instance on every read.
        /// </summary>
        IGenericRepository<Users> UsersRepository { get; }
        IGenericRepository<Roles> RolesRepository { get; }
        IGenericRepository<RolePermissions> RolePermissionsRepository { get; }
        IGenericRepository<Contacts> ContactsRepository { get; }
        IGenericRepository<Libraries> LibraryRepository { get; }
        IGenericRepository<Menus> MenuRepository { get; }
        IGenericRepository<Appointments> AppointmentsRepository { get; }
        IGenericRepository<BlogPosts> BlogPostsRepository { get; }
        IGenericRepository<Customers> CustomersRepository { get; }
        IGenericRepository<Estimates> EstimatesRepository { get; }
        IGenericRepository<Categories> CategoryRepository { get; }
        IGenericRepository<FieldSets> FieldSetRepository { get; }
        IGenericRepository<Fields> FieldRepository { get; }
        IGenericRepository<Variants> VariantRepository { get; }
        IGenericRepository<VariantOptions> VariantOptionsRepository { get; }
        IGenericRepository<CategoryFieldSets> CategoryFieldSetRepository { get; }
        IGenericRepository<CategoryFieldSetDetails> CategoryFieldSetDetailRepository { get; }
        IGenericRepository<CategoryGroups> CategoryGroupRepository { get; }
        IGenericRepository<CategoryGroupDetails> CategoryGroupDetailRepository { get; }
        IGenericRepository<CategoryVariants> CategoryVariantRepository { get; }
        IGenericRepository<CategoryVariantOptions> CategoryVariantOptionRepository { get; }
        IGenericRepository<Products> ProductRepository { get; }
        IGenericRepository<ProductImages> ProductImageRepository { get; }
        IGenericRepository<ProductSpecifications> ProductSpecificationRepository { get; }
        IGenericRepository<RelatedProducts> RelatedProductRepository { get; }

        /// <summary>
        /// Maps rows into any T, for queries whose result is not an entity table, with parameters
        /// passed in the CommandDefinition.
        /// </summary>
        IEnumerable<T> GetCustomList<T>(CommandDefinition command);
        /// <summary>
        /// Runs SQL text that carries no parameters.
        /// </summary>
        IEnumerable<T> GetCustomList<T>(string sql);
    }
}
