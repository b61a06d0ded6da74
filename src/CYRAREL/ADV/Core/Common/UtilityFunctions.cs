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
        /// AES with a key derived from the salt. The random IV is stored in front of the cipher
        /// text, and the whole is returned as Base64.
        /// </summary>
        public string Encrypt(string salt, string text)
        {
            using (Aes aes = CreateAes(salt))
            {
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
                return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
            }
        }

        public string Decrypt(string salt, string cipherText)
        {
            byte[] data = Convert.FromBase64String(cipherText);
            using (Aes aes = CreateAes(salt))
            {
                int ivLength = aes.BlockSize / 8;
                return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(ivLength), data.AsSpan(0, ivLength)));
            }
        }

        private static Aes CreateAes(string salt)
        {
            Aes aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(salt));
            return aes;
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
