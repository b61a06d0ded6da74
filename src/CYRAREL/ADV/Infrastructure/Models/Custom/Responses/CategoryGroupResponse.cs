/*
 * Returns a category group with the CategoryGroups columns plus a RelativeUrl and its member
 * categories; the catalogue tests expect the members ordered by their category SortOrder.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Responses
{
    public class CategoryGroupResponse
    {
        public long Id { get; set; }
        public string? Name { get; set; }
        public bool Status { get; set; }
        public string? Description { get; set; }
        public string? Logo { get; set; }
        public string? RelativeUrl { get; set; }
        public int SortOrder { get; set; }
        public List<CategoryGroupDetailResponse>? Categories { get; set; }
    }
}
