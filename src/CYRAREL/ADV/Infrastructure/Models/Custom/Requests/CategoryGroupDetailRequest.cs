/*
 * One category inside a category group, with its order.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Requests
{
    public class CategoryGroupDetailRequest
    {
        public long CategoryId { get; set; }
        public int SortOrder { get; set; }
    }
}
