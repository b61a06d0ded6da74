/*
 * Input to PostVariants: a named, ordered variant and its option entries.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Requests
{
    public class VariantRequest
    {
        public long Id { get; set; }
        public string? Name { get; set; }
        public bool Status { get; set; }
        public int SortOrder { get; set; }
        public List<VariantOptionRequest>? Options { get; set; }
    }
}
