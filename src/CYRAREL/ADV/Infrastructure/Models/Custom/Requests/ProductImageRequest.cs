/*
 * One media entry for a product, with content type, order and state.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Requests
{
    public class ProductImageRequest
    {
        public long Id { get; set; }
        public long ProductId { get; set; }
        public string? MediaInfo { get; set; }
        public string? ContentType { get; set; }
        public int SortOrder { get; set; }
        public bool Status { get; set; }
    }
}
