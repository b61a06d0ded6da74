/*
 * Input to PostCategoryGroup: group details plus the member categories, each with its own sort
 * order.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Requests
{
    public class CategoryGroupRequest
    {
        public long Id { get; set; }
        public string? Name { get; set; }
        public bool Status { get; set; }
        public string? Description { get; set; }
        public string? Logo { get; set; }
        public int SortOrder { get; set; }
        public List<CategoryGroupDetailRequest>? Categories { get; set; }
    }
}
