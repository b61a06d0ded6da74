/*
 * Maps a named link from one category to its field sets.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Database
{
    public class CategoryFieldSets
    {
        public long Id { get; set; }
        public long CategoryId { get; set; }
        public string? Name { get; set; }
        public bool Status { get; set; }
    }
}
