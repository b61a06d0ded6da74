/*
 * Joins a CategoryFieldSets row to one field set, with its own status flag and order.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Database
{
    public class CategoryFieldSetDetails
    {
        public long Id { get; set; }
        public long CategoryFieldSetId { get; set; }
        public long FieldsetId { get; set; }
        public bool Status { get; set; }
        public int SortOrder { get; set; }
    }
}
