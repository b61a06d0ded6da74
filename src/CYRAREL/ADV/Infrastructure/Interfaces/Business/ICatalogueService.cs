/*
 * Catalogue contract for categories, field sets, variants, their category links and groups, and
 * products. Each Post method returns a long in Data, which the example uses as PostCategory's new
 * id.
 */
using CYRAREL.ADV.Infrastructure.Models.Custom.Requests;
using CYRAREL.ADV.Infrastructure.Models.Custom.Responses;
using CYRAREL.ADV.Infrastructure.Models.Database;

namespace CYRAREL.ADV.Infrastructure.Interfaces.Business
{
    public interface ICatalogueService
    {
        Response<IList<Categories>> GetCategories();
        Response<long> PostCategory(CategoryRequest request);
        /// <summary>
        /// The overload with an id still returns a list rather than a single category.
        /// </summary>
        Response<IList<Categories>> GetCategories(long categoryId);
        Response<IList<FieldSetResponse>> GetFieldSets();
        Response<FieldSetResponse> GetFieldSets(long fieldSetId);
        Response<long> PostFieldSet(FieldSetRequest request);
        Response<IList<VariantResponse>> GetVariants();
        Response<long> PostVariants(VariantRequest request);
        Response<long> PostCategoryFieldSet(CategoryFieldsetRequest request);
        Response<IList<CategoryFieldSetResponse>> GetCategoryFieldSets();
        Response<IList<FieldSetResponse>> GetCategoryFieldSets(long categoryId);
        Response<long> PostCategoryGroup(CategoryGroupRequest request);
        /// <summary>
        /// Takes a webRootPath, as ICoreService.GetBlogPosts does.
        /// </summary>
        Response<IList<CategoryGroupResponse>> GetCategoryGroups(string webRootPath);
        Response<long> PostCategoryVariants(CategoryVariantRequest request);
        Response<IList<CategoryVariantResponse>> GetCategoryVariants();
        Response<long> PostProducts(ProductRequest request);
        /// <summary>
        /// The example prints Id, Name, Category, SalesPrice and ProductTags from each item.
        /// </summary>
        Response<IList<ProductResponse>> GetProducts();
    }
}
