/*
 * Customer-facing contract for sign-up, sign-in, profile, password and estimates. Sign-up returns
 * a UserInfoResponse, while sign-in and GetProfile return a CustomerInfoResponse.
 */
using CYRAREL.ADV.Infrastructure.Models.Custom.Requests;
using CYRAREL.ADV.Infrastructure.Models.Custom.Responses;

namespace CYRAREL.ADV.Infrastructure.Interfaces.Business
{
    public interface ISiteService
    {
        Response<bool> Estimates(EstimateRequest request);
        Response<IList<EstimateResponse>> Estimates(string loginId);
        Response<bool> ForgotPassword(string loginId);
        Response<CustomerInfoResponse> GetProfile(string loginId);
        Response<CustomerInfoResponse> SignIn(CustomerSignInRequest request);
        Response<UserInfoResponse> SignUp(CustomerSignupRequest request);
        /// <summary>
        /// Takes the password and its salt as separate strings; UpdateProfile, by contrast, is
        /// keyed by a numeric id instead of a login.
        /// </summary>
        Response<bool> UpdatePassword(string loginId, string password, string passwordSalt);
        Response<bool> UpdateProfile(CustomerSignupRequest request, long id);
    }
}
