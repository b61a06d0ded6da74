namespace CYRAREL.ADV.Infrastructure.Interfaces
{
    public interface IUtilityFunctions
    {
        string Encrypt(string salt, string text);
        string Decrypt(string salt, string cipherText);
        bool SendEmail(string to, string subject, string body, string fromName, string fromEmail);
    }
}
