/*
 * One option entry of a variant, with its options and their images as text.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Requests
{
    public class VariantOptionRequest
    {
        public string? Name { get; set; }
        public string? Options { get; set; }
        public string? OptionImages { get; set; }
        public int SortOrder { get; set; }
    }
}
