/*
 * Staff login pair for IAdministrationService.SignIn.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Requests
{
    public class SignInRequest
    {
        public string? LoginId { get; set; }
        public string? Password { get; set; }
    }
}
