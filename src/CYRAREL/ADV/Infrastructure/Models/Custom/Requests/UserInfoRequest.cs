/*
 * Input to UpdateUserProfile, with the role given as an int.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Requests
{
    public class UserInfoRequest
    {
        public string? LoginId { get; set; }
        public string? Name { get; set; }
        public int Role { get; set; }
        public string? Avatar { get; set; }
    }
}
