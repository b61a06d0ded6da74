/*
 * Maps a customer account: contact and address details, a birth date and a status flag, plus audit
 * fields. Password and PasswordSalt sit side by side here; CustomerInfoResponse carries the rest
 * of the profile without them.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Database
{
    public class Customers
    {
        public long Id { get; set; }
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
        public string? EmailAddress { get; set; }
        public string? PhoneNumber { get; set; }
        public string? Password { get; set; }
        public string? PasswordSalt { get; set; }
        public DateTime BirthDate { get; set; }
        public string? StreetAddress { get; set; }
        public string? Landmark { get; set; }
        public string? City { get; set; }
        public string? State { get; set; }
        public string? Country { get; set; }
        public string? PostalCode { get; set; }
        public bool Status { get; set; }
        public string? CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
        public string? ModifiedBy { get; set; }
        public DateTime ModifiedOn { get; set; }
    }
}
