/*
 * Maps a product row in one category. It holds descriptive text, a Tags string, a type, cost and
 * sales price, weight with its unit, and length, width and height with a volume unit. It also
 * holds four warranty strings. Money and size values are decimals; the tests read back 420.50 and
 * 189 exactly.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Database
{
    public class Products
    {
        public long Id { get; set; }
        public long CategoryId { get; set; }
        public string? Name { get; set; }
        public bool Status { get; set; }
        public string? Description { get; set; }
        public string? Highlights { get; set; }
        public string? Tags { get; set; }
        public string? InsideBox { get; set; }
        public string? Type { get; set; }
        public decimal Cost { get; set; }
        public decimal SalesPrice { get; set; }
        public decimal Weight { get; set; }
        public string? WeightUOM { get; set; }
        public decimal Length { get; set; }
        public decimal Width { get; set; }
        public decimal Height { get; set; }
        public string? VolumeUOM { get; set; }
        public string? Warranty { get; set; }
        public string? WarrantyPolicy { get; set; }
        public string? WarrantyPeriod { get; set; }
        public string? WarrantyType { get; set; }
    }
}
