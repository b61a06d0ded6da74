/*
 * Maps a staff login: LoginId, name, role id, avatar and audit fields. Password holds the salted
 * hash, which the tests rebuild as Utility.HashPassword(PasswordSalt, password).
 */
namespace CYRAREL.ADV.Infrastructure.Models.Database
{
    public class Users
    {
        public long Id { get; set; }
        public string? LoginId { get; set; }
        public string? Name { get; set; }
        public string? Password { get; set; }
        public string? PasswordSalt { get; set; }
        public int RoleId { get; set; }
        public string? Avatar { get; set; }
        public string? CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
        public string? ModifiedBy { get; set; }
        public DateTime ModifiedOn { get; set; }
    }
}
