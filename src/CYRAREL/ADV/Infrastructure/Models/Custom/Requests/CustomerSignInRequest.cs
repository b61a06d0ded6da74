/*
 * Customer login pair for ISiteService.SignIn; the example uses the sign-up email.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Requests
{
    public class CustomerSignInRequest
    {
        public string? LoginId { get; set; }
        public string? Password { get; set; }
    }
}
