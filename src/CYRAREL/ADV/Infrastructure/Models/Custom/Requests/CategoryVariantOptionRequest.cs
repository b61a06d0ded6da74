/*
 * Links one variant to a category variant, with its state and order.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Requests
{
    public class CategoryVariantOptionRequest
    {
        public long CategoryVariantId { get; set; }
        public long VariantId { get; set; }
        public bool Status { get; set; }
        public int SortOrder { get; set; }
    }
}
