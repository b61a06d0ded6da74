/*
 * Returns a variant with its options, each a VariantOptionResponse that carries the split option
 * lists.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Responses
{
    public class VariantResponse
    {
        public long Id { get; set; }
        public string? Name { get; set; }
        public bool Status { get; set; }
        public int SortOrder { get; set; }
        public List<VariantOptionResponse>? Options { get; set; }
    }
}
