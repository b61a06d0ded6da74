/*
 * Login id, reset key and new password for the request-based ForgotPassword.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Requests
{
    public class ForgotPasswordRequest
    {
        public string? LoginId { get; set; }
        public string? PasswordResetKey { get; set; }
        public string? Password { get; set; }
    }
}
