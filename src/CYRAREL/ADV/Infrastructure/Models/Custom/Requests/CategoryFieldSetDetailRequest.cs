/*
 * One field set chosen for a category, with its state and order.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Requests
{
    public class CategoryFieldSetDetailRequest
    {
        public long FieldsetId { get; set; }
        public bool Status { get; set; }
        public int SortOrder { get; set; }
    }
}
