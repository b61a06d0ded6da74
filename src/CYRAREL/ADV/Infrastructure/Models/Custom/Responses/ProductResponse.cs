/*
 * Extends Products with the category name, the product's images, specifications and related
 * products as request types, and ProductTags, which the tests expect split from Tags on '|' and
 * null when there are no tags.
 */
using CYRAREL.ADV.Infrastructure.Models.Custom.Requests;
using CYRAREL.ADV.Infrastructure.Models.Database;

namespace CYRAREL.ADV.Infrastructure.Models.Custom.Responses
{
    public class ProductResponse : Products
    {
        public string? Category { get; set; }
        public List<ProductImageRequest>? MediaInfos { get; set; }
        public List<ProductSpecificationRequest>? Specifications { get; set; }
        public List<RelatedProductRequest>? RelatedProducts { get; set; }
        public List<string>? ProductTags { get; set; }
    }
}
