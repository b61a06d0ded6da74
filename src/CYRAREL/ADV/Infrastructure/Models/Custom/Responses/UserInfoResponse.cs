/*
 * Carries a signed-in user's details and no password fields. The sign-in test expects Role to come
 * from the user's RoleId, Type to be "USER" and Designation to be the role number as text.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Responses
{
    public class UserInfoResponse
    {
        public string? LoginId { get; set; }
        public string? Name { get; set; }
        public string? Email { get; set; }
        public int Role { get; set; }
        public string? Type { get; set; }
        public string? Designation { get; set; }
        public string? City { get; set; }
        public string? State { get; set; }
        public string? Country { get; set; }
        public string? PostalCode { get; set; }
    }
}
