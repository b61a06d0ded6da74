/*
 * Describes one category inside a category group: its id, name, order, logo and level data, plus a
 * RelativeUrl and the field sets linked to that category.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Responses
{
    public class CategoryGroupDetailResponse
    {
        public long CategoryId { get; set; }
        public string? Category { get; set; }
        public int SortOrder { get; set; }
        public string? Logo { get; set; }
        public string? RelativeUrl { get; set; }
        public int CLevel { get; set; }
        public long Parent { get; set; }
        public IList<FieldSetResponse>? FieldSets { get; set; }
    }
}
