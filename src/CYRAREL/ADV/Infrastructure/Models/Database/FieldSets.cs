/*
 * Maps a named, ordered group of fields with a status flag.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Database
{
    public class FieldSets
    {
        public long Id { get; set; }
        public string? Name { get; set; }
        public bool Status { get; set; }
        public int SortOrder { get; set; }
    }
}
