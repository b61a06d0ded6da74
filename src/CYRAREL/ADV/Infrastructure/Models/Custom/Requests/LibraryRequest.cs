/*
 * Input to CreateOrUpdateLibrary. Library and Type are free text rather than LibraryTypes values.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Requests
{
    public class LibraryRequest
    {
        public long Id { get; set; }
        public string? Library { get; set; }
        public string? Name { get; set; }
        public bool Status { get; set; }
        public string? Logo { get; set; }
        public string? Type { get; set; }
        public string? Email { get; set; }
        public string? Phone { get; set; }
        public int Level { get; set; }
        /// <summary>
        /// ParentId1 to ParentId5 are nullable, so an unset one is null, while Level and Strength
        /// default to 0.
        /// </summary>
        public long? ParentId1 { get; set; }
        public long? ParentId2 { get; set; }
        public long? ParentId3 { get; set; }
        public long? ParentId4 { get; set; }
        public long? ParentId5 { get; set; }
        public int Strength { get; set; }
    }
}
