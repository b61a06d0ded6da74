/*
 * Links a product to another product's id, with an order and a status flag.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Database
{
    public class RelatedProducts
    {
        public long Id { get; set; }
        public long ProductId { get; set; }
        public long RelatedProductId { get; set; }
        public int SortOrder { get; set; }
        public bool Status { get; set; }
    }
}
