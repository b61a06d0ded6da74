/*
 * Password hashing from a salt, and HTML email sending that reports success as a bool.
 */
namespace CYRAREL.ADV.Infrastructure.Interfaces
{
    public interface IUtilityFunctions
    {
        string HashPassword(string salt, string password);
        bool SendEmail(string to, string subject, string body, string fromName, string fromEmail);
    }
}
