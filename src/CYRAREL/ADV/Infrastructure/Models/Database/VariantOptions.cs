/*
 * Stores one option group of a variant. Options and OptionImages are single strings that come back
 * split on '|' in VariantOptionResponse.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Database
{
    public class VariantOptions
    {
        public long Id { get; set; }
        public int VariantId { get; set; }
        public string? Name { get; set; }
        public string? Options { get; set; }
        public string? OptionImages { get; set; }
        public int SortOrder { get; set; }
        public bool Status { get; set; }
    }
}
