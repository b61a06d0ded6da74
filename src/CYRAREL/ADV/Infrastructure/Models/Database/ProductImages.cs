/*
 * Maps one media item of a product: its file name, content type, order and status.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Database
{
    public class ProductImages
    {
        public long Id { get; set; }
        public long ProductId { get; set; }
        public string? MediaInfo { get; set; }
        public string? ContentType { get; set; }
        public int SortOrder { get; set; }
        public bool Status { get; set; }
    }
}
