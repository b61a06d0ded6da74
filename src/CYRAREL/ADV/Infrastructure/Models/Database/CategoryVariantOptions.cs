/*
 * Joins a CategoryVariants row to one variant id, with its own status flag and order.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Database
{
    public class CategoryVariantOptions
    {
        public long Id { get; set; }
        public long CategoryVariantId { get; set; }
        public long VariantId { get; set; }
        public bool Status { get; set; }
        public int SortOrder { get; set; }
    }
}
