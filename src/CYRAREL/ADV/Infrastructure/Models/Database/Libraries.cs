/*
 * Maps a library entry for an entity with its contact details, a Level, a Strength and up to five
 * ancestor ids, ParentId1 to ParentId5. The ids are nullable, so a slot can hold no id.
 * LibraryResponse adds a string beside each of these ids.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Database
{
    public class Libraries
    {
        public long Id { get; set; }
        public string? Entity { get; set; }
        public string? Name { get; set; }
        public bool Status { get; set; }
        public string? Logo { get; set; }
        public string? Type { get; set; }
        public string? Email { get; set; }
        public string? Phone { get; set; }
        public int Level { get; set; }
        public long? ParentId1 { get; set; }
        public long? ParentId2 { get; set; }
        public long? ParentId3 { get; set; }
        public long? ParentId4 { get; set; }
        public long? ParentId5 { get; set; }
        public int Strength { get; set; }
        public string? CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
        public string? ModifiedBy { get; set; }
        public DateTime ModifiedOn { get; set; }
    }
}
