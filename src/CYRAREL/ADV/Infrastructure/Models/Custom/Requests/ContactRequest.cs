/*
 * Input to CreateOrUpdateContact: a person's details, including gender, designation and address
 * parts.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Requests
{
    public class ContactRequest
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
        /// <summary>
        /// DOB is a non-nullable DateTime, so an omitted birth date arrives as DateTime.MinValue.
        /// </summary>
        public DateTime DOB { get; set; }
        public string? Country { get; set; }
        public string? City { get; set; }
        public string? State { get; set; }
        public string? ZipCode { get; set; }
    }
}
