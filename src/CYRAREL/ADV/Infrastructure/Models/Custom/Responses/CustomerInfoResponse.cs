/*
 * Carries a customer's profile as held in Customers, minus Id, Status, the audit fields and both
 * password fields, so this shape holds neither the stored password nor its salt.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Responses
{
    public class CustomerInfoResponse
    {
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
        public string? EmailAddress { get; set; }
        public string? PhoneNumber { get; set; }
        public DateTime BirthDate { get; set; }
        public string? StreetAddress { get; set; }
        public string? Landmark { get; set; }
        public string? City { get; set; }
        public string? State { get; set; }
        public string? Country { get; set; }
        public string? PostalCode { get; set; }
    }
}
