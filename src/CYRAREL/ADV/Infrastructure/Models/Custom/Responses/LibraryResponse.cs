/*
 * Extends Libraries with five strings, Parent1 to Parent5, set beside the numeric ParentId1 to
 * ParentId5 it inherits.
 */
using CYRAREL.ADV.Infrastructure.Models.Database;

namespace CYRAREL.ADV.Infrastructure.Models.Custom.Responses
{
    public class LibraryResponse : Libraries
    {
        public string? Parent1 { get; set; }
        public string? Parent2 { get; set; }
        public string? Parent3 { get; set; }
        public string? Parent4 { get; set; }
        public string? Parent5 { get; set; }
    }
}
