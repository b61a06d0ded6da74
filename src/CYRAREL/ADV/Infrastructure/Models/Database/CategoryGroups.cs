/*
 * Maps a category group row: its name, status, description, logo path and sort order.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Database
{
    public class CategoryGroups
    {
        public long Id { get; set; }
        public string? Name { get; set; }
        public bool Status { get; set; }
        public string? Description { get; set; }
        public string? Logo { get; set; }
        public int SortOrder { get; set; }
    }
}
