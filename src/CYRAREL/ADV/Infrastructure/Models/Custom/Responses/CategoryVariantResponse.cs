/*
 * Returns a category variant with its category's name and its options; the options reuse the
 * request type CategoryVariantOptionRequest, so the same shape goes in and comes out.
 */
using CYRAREL.ADV.Infrastructure.Models.Custom.Requests;

namespace CYRAREL.ADV.Infrastructure.Models.Custom.Responses
{
    public class CategoryVariantResponse
    {
        public long Id { get; set; }
        public long CategoryId { get; set; }
        public string? Category { get; set; }
        public string? Name { get; set; }
        public bool Status { get; set; }
        public List<CategoryVariantOptionRequest>? Options { get; set; }
    }
}
