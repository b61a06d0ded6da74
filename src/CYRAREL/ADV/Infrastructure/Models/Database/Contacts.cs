/*
 * Maps a contact attached to an entity through EntityId: name, gender, phone numbers, designation,
 * email, postal address and birth date, with a status flag and audit fields. DOB is a non-nullable
 * DateTime, so an object whose DOB was never set holds DateTime.MinValue.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Database
{
    public class Contacts
    {
        public long Id { get; set; }
        public long EntityId { get; set; }
        public string? Name { get; set; }
        public bool Status { get; set; }
        public string? Gender { get; set; }
        public string? Mobile { get; set; }
        public string? Designation { get; set; }
        public string? Email { get; set; }
        public string? Phone { get; set; }
        public string? Address { get; set; }
        public DateTime DOB { get; set; }
        public string? Country { get; set; }
        public string? City { get; set; }
        public string? State { get; set; }
        public string? ZipCode { get; set; }
        public string? CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
        public string? ModifiedBy { get; set; }
        public DateTime ModifiedOn { get; set; }
    }
}
