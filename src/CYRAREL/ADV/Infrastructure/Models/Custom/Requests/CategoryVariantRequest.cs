/*
 * Input to PostCategoryVariants: a category's variant set and its option list.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Requests
{
    public class CategoryVariantRequest
    {
        public long Id { get; set; }
        public long CategoryId { get; set; }
        public string? Name { get; set; }
        public bool Status { get; set; }
        public List<CategoryVariantOptionRequest>? Options { get; set; }
    }
}
