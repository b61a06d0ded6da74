/*
 * Joins one category into a category group, with a status flag and its order there.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Database
{
    public class CategoryGroupDetails
    {
        public long Id { get; set; }
        public long CategoryGroupId { get; set; }
        public long CategoryId { get; set; }
        public bool Status { get; set; }
        public int SortOrder { get; set; }
    }
}
