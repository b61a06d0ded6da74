using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using CYRAREL.ADV.Infrastructure.Interfaces;
using Microsoft.Extensions.Configuration;

namespace CYRAREL.ADV.Core.Common
{
    public class UtilityFunctions : IUtilityFunctions
    {
        private readonly IConfiguration _configuration;

        public UtilityFunctions(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        /// <summary>
        /// One-way PBKDF2 (SHA-256) hash of the password with the salt, returned as Base64.
        /// </summary>
        public string HashPassword(string salt, string password)
        {
            return Convert.ToBase64String(Rfc2898DeriveBytes.Pbkdf2(password, Encoding.UTF8.GetBytes(salt), 100000, HashAlgorithmName.SHA256, 32));
        }

        /// <summary>
        /// Sends an HTML message through the SMTP server in the settings. Returns false when the
        /// server could not be reached or refused the message.
        /// </summary>
        public bool SendEmail(string to, string subject, string body, string fromName, string fromEmail)
        {
            using (SmtpClient client = new SmtpClient(_configuration["SMTP:HOST"], int.Parse(_configuration["SMTP:PORT"]!)))
            using (MailMessage message = new MailMessage(new MailAddress(fromEmail, fromName), new MailAddress(to)))
            {
                message.Subject = subject;
                message.Body = body;
                message.IsBodyHtml = true;
                try
                {
                    client.Send(message);
                    return true;
                }
                catch (SmtpException)
                {
                    return false;
                }
            }
        }
    }
}
