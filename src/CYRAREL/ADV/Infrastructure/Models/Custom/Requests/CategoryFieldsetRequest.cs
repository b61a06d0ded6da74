/*
 * Input to PostCategoryFieldSet: names a category's field set list and holds the chosen field sets
 * in FieldSets.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Requests
{
    public class CategoryFieldsetRequest
    {
        public long Id { get; set; }
        public long CategoryId { get; set; }
        public string? Name { get; set; }
        public bool Status { get; set; }
        public List<CategoryFieldSetDetailRequest>? FieldSets { get; set; }
    }
}
