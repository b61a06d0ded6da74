/*
 * Returns a category's field-set link as stored in CategoryFieldSets, adding the category's name
 * in Category and the linked field sets, each a FieldSetResponse with its own fields.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Responses
{
    public class CategoryFieldSetResponse
    {
        public long Id { get; set; }
        public long CategoryId { get; set; }
        public string? Category { get; set; }
        public string? Name { get; set; }
        public bool Status { get; set; }
        public List<FieldSetResponse>? FieldSets { get; set; }
    }
}
