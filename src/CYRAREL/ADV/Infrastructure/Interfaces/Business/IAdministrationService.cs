/*
 * Staff-side contract: user sign-in, profile update and password recovery, plus roles and their
 * per-menu permissions. Each result is wrapped in a Response.
 */
using CYRAREL.ADV.Infrastructure.Models.Custom.Requests;
using CYRAREL.ADV.Infrastructure.Models.Custom.Responses;
using CYRAREL.ADV.Infrastructure.Models.Database;

namespace CYRAREL.ADV.Infrastructure.Interfaces.Business
{
    public interface IAdministrationService
    {
        /// <summary>
        /// The overload that takes a ForgotPasswordRequest also carries a reset key and a new
        /// password.
        /// </summary>
        Response<bool> ForgotPassword(string loginId);
        Response<bool> ForgotPassword(ForgotPasswordRequest request);
        Response<UserInfoResponse> SignIn(SignInRequest request);
        Response<bool> UpdateUserProfile(UserInfoRequest request);
        Response<bool> CreateUpdateRole(RoleRequest request);
        Response<bool> CreateRolePermissions(IList<RolePermissionRequest> request);
        Response<IList<Roles>> GetRoles();
        Response<IList<RolePermissions>> GetRolePermissions(int roleId);
    }
}
