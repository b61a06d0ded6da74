/*
 * One specification value for a product, naming the field set and field it fills.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Requests
{
    public class ProductSpecificationRequest
    {
        public long Id { get; set; }
        public long ProductId { get; set; }
        public long FieldSetId { get; set; }
        public long FieldId { get; set; }
        public string? FieldValue { get; set; }
        public bool Status { get; set; }
    }
}
