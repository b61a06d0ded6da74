/*
 * Handles user accounts and role administration over one injected database connection: finding
 * users by login id, emailing and completing password resets, signing in, editing profiles, and
 * maintaining roles and their per-menu permissions. Each public method first builds a Response set
 * to failure, and only the success path overwrites it. Database work goes through a UnitOfWork
 * created for that operation, and GetUser is the shared user lookup. Configuration supplies the
 * template file paths, email subjects, sender details, the application host URL and user-facing
 * messages.
 */
using System.Data;
using System.Net;
using System.Security.Cryptography;
using Dapper;
using Microsoft.Extensions.Configuration;
using CYRAREL.ADV.Core.Repository.Repositories;
using CYRAREL.ADV.Infrastructure.Interfaces;
using CYRAREL.ADV.Infrastructure.Interfaces.Business;
using CYRAREL.ADV.Infrastructure.Models.Custom.Requests;
using CYRAREL.ADV.Infrastructure.Models.Custom.Responses;
using CYRAREL.ADV.Infrastructure.Models.Database;

namespace Me.Core.Business.Services
{
    public class AdministrationService : IAdministrationService
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Every UnitOfWork in this class wraps this same connection, so a method that calls
        /// GetUser and then saves uses it in two units of work, one after the other.
        /// </summary>
        private readonly IDbConnection _connection;
        private readonly IConfiguration _configuration;
        private readonly IUtilityFunctions _utilityFunctions;

        public AdministrationService(ILogger logger,
            IDbConnection connection,
            IConfiguration configuration,
            IUtilityFunctions utilityFunctions)
        {
            _connection = connection;
            _logger = logger;
            _configuration = configuration;
            _utilityFunctions = utilityFunctions;
        }

        /// <summary>
        /// Looks the user up inside its own short-lived unit of work and disposes it before
        /// returning, so callers that change the returned user open a second unit of work to save
        /// it. A null result means the repository returned no row for that login id.
        /// </summary>
        private Users? GetUser(string loginId)
        {
            Users? user = null;
            using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
            {
                string sql = "SELECT * FROM Users WHERE LoginId = @LoginId";
                user = unitOfWork.UsersRepository.Get(new CommandDefinition(sql, new { LoginId = loginId }));
            }
            return user;
        }

        /// <summary>
        /// Data is true only when the login id is non-empty, a user is found and SendEmail reports
        /// success. An empty or unknown id returns false with StatusCode left unset.
        /// </summary>
        public Response<bool> ForgotPassword(string loginId)
        {
            Response<bool> response = new() { Data = false };            
            if (!string.IsNullOrEmpty(loginId))
            {
                var user = GetUser(loginId);
                if (user != null)
                {
                    // The configuration value is a file path, and the template is read from disk
                    // on every call.
                    string template = System.IO.File.ReadAllText(_configuration.GetSection("EMAILS:FORGOT_PASSWORD_EMAIL_BODY").Value);
                    // The reset key in the link is the user's current PasswordSalt, which is the
                    // value the request overload of ForgotPassword later checks PasswordResetKey
                    // against. APP_HOST_URL is joined as-is, so it needs its own trailing
                    // separator before "update-password".
                    template = template.Replace("{0}", _configuration.GetSection("General:APP_HOST_URL").Value + "update-password?loginId=" + user.LoginId + "&key=" + user.PasswordSalt);
                    // Fills {1} with the name, a single space, then the login id.
                    template = template.Replace("{1}", user.Name + " " + user.LoginId);
                    // The login id is used as the recipient address.
                    response.Data = _utilityFunctions.SendEmail(user.LoginId,
                        _configuration.GetSection("EMAILS:FORGOT_PASSWORD_EMAIL_SUBJECT").Value,
                        template,
                        _configuration.GetSection("SMTP:FROM_NAME").Value,
                        _configuration.GetSection("SMTP:FROM_EMAIL").Value);
                }
            }
            return response;
        }

        /// <summary>
        /// Completes a reset only when the supplied key equals the stored salt; any mismatch or
        /// unknown user returns false with NotFound.
        /// </summary>
        public Response<bool> ForgotPassword(ForgotPasswordRequest request)
        {
            Response<bool> response = new Response<bool>() { Data = false, StatusCode = HttpStatusCode.NotFound };
            var user = GetUser(request.LoginId);
            if (user != null && user.PasswordSalt == request.PasswordResetKey)
            {
                // Replacing the salt means the key in the emailed link no longer matches, so the
                // same link cannot reset the password a second time.
                user.PasswordSalt = RandomNumberGenerator.GetHexString(32);
                // The argument order (salt, then password) must match the one SignIn uses, or the
                // new password will never verify.
                user.Password = _utilityFunctions.HashPassword(user.PasswordSalt, request.Password);
                user.ModifiedBy = request.LoginId;
                user.ModifiedOn = DateTime.Now;
                using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
                {
                    unitOfWork.UsersRepository.Update(user);
                    // The success values are set only after Update returns; if Update throws, the
                    // exception leaves the method and no response is returned.
                    response.Data = true;
                    response.StatusCode = HttpStatusCode.OK;
                }
            }
            return response;
        } 

        /// <summary>
        /// Empty login or password, or an unknown user, keeps the initial NotFound status with the
        /// USER_NOT_FOUND message.
        /// </summary>
        public Response<UserInfoResponse> SignIn(SignInRequest request)
        {
            Users? user = null;
            Response<UserInfoResponse> response = new() { Data = null, 
                StatusCode = HttpStatusCode.NotFound, 
                ReasonPhrase = _configuration.GetSection("MESSAGES:USER_NOT_FOUND").Value };

            if (!string.IsNullOrEmpty(request.LoginId) && !string.IsNullOrEmpty(request.Password))
            {
                user = GetUser(request.LoginId);
                if (user != null)
                {
                    // Recomputes the hash from the stored salt and the supplied password, then
                    // compares it to the stored hash.
                    if (_utilityFunctions.HashPassword(user.PasswordSalt, request.Password) == user.Password)
                    {
                        // Role and Designation both carry RoleId, once as the number and once as
                        // its string form. Type is always "USER".
                        response.Data = new UserInfoResponse()
                        {
                            LoginId = user.LoginId,
                            Name = user.Name,
                            Role = user.RoleId,
                            Type = "USER",
                            Designation = user.RoleId.ToString()
                        };
                        response.StatusCode = HttpStatusCode.OK;
                        response.ReasonPhrase = _configuration.GetSection("MESSAGES:AUTH_SUCCESS").Value;
                    }
                    else
                    {
                        // A wrong password keeps the NotFound status and changes only the message.
                        response.ReasonPhrase = _configuration.GetSection("MESSAGES:PASSWORD_NOT_FOUND").Value;
                    }
                }
            }
            return response;
        }

        /// <summary>
        /// Overwrites Name, RoleId and Avatar with the request values unconditionally, so anything
        /// the request leaves unset is written as-is. The user is recorded as the modifier.
        /// </summary>
        public Response<bool> UpdateUserProfile(UserInfoRequest request)
        {
            Response<bool> response = new() { 
                Data = false, 
                StatusCode = HttpStatusCode.NotFound };

            var user = GetUser(request.LoginId);
            if (user != null)
            {
                user.Name = request.Name;
                user.RoleId = request.Role;
                user.Avatar = request.Avatar;
                user.ModifiedBy = user.LoginId;
                user.ModifiedOn = DateTime.Now;
                using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
                {
                    unitOfWork.UsersRepository.Update(user);
                    response.Data = true;
                    response.StatusCode = HttpStatusCode.OK;
                }
            }
            return response;
        }


        /// <summary>
        /// An Id of 0 means create and any other Id means update; both paths share this unit of
        /// work.
        /// </summary>
        public Response<bool> CreateUpdateRole(RoleRequest request)
        {
            Response<bool> response = new()
            {
                Data = false,
                StatusCode = HttpStatusCode.NotFound
            };
            using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
            {
                string sql = string.Empty;
                Roles? role = null;
                if (request.Id == 0)
                {
                    sql = "SELECT * FROM Roles WHERE Name = @Name";
                    role = unitOfWork.RolesRepository.Get(new CommandDefinition(sql, new { Name = request.Name }));
                    if (role != null)
                    {
                        // A duplicate name throws rather than returning a failure response, so
                        // callers must handle the exception.
                        throw new Exception("Security Role already exist.");
                    }
                    else
                    {
                        role = new Roles()
                        {                            
                            Name = request.Name,
                            Status = request.Status,
                            CreatedBy = "TODO",
                            CreatedOn = DateTime.Now,
                            ModifiedBy = "TODO",
                            ModifiedOn = DateTime.Now
                        };

                        unitOfWork.RolesRepository.Add(role);
                    }
                }
                else
                {
                    // The update path looks the role up by Id only, and the name is not checked
                    // against other roles.
                    sql = "SELECT * FROM Roles WHERE Id = " + request.Id.ToString();
                    role = unitOfWork.RolesRepository.Get(new CommandDefinition(sql));
                    if (role != null)
                    {
                        role.Status = request.Status;
                        role.Name = request.Name;
                        role.ModifiedBy = "TODO";
                        role.ModifiedOn = DateTime.Now;
                        unitOfWork.RolesRepository.Update(role);
                    }
                }
                // Creation always leaves role set, giving true and OK. An update for an Id with no
                // row gives false and NotFound.
                response.Data = role != null;
                response.StatusCode = role != null ? HttpStatusCode.OK : HttpStatusCode.NotFound;
            }
            return response;
        }

        /// <summary>
        /// Replaces a role's whole permission set. An empty list returns false with NotFound and
        /// deletes nothing.
        /// </summary>
        public Response<bool> CreateRolePermissions(IList<RolePermissionRequest> request)
        {
            Response<bool> response = new()
            {
                Data = false,
                StatusCode = HttpStatusCode.NotFound
            };
            using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
            {
                string sql = string.Empty;
                if (request.Count > 0)
                {
                    //Delete existing permissions
                    sql = "DELETE FROM RolePermissions WHERE RoleId = " + request[0].RoleId.ToString();
                    // The delete uses only the first element's RoleId, and every existing row for
                    // that role is removed before any insert.
                    unitOfWork.RolesRepository.Execute(new CommandDefinition(sql));
                    // Each row is inserted with its own RoleId and always Status true. If an
                    // insert fails part way, the deleted rows are not restored by any code here.
                    foreach (var rolePermission in request)
                    {
                        var model = new RolePermissions()
                        {
                            RoleId = rolePermission.RoleId,
                            MenuId = rolePermission.MenuId,
                            Status = true,
                            AllowDelete = rolePermission.AllowDelete,
                            AllowNew = rolePermission.AllowNew,
                            AllowUpdate = rolePermission.AllowUpdate,
                            AllowView = rolePermission.AllowView,
                            CreatedBy = "TODO",
                            CreatedOn = DateTime.Now,
                            ModifiedBy = "TODO",
                            ModifiedOn = DateTime.Now
                        };
                        unitOfWork.RolePermissionsRepository.Add(model);
                    }
                    response.Data = true;
                    response.StatusCode = HttpStatusCode.OK;
                }
            }
            return response;
        }

        /// <summary>
        /// Always returns OK. An empty table gives an empty list, not null.
        /// </summary>
        public Response<IList<Roles>> GetRoles()
        {
            Response<IList<Roles>> response = new()
            {
                Data = null,
                StatusCode = HttpStatusCode.NotFound
            };
            using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
            {
                string sql = "SELECT * FROM Roles";
                var roles = unitOfWork.RolesRepository.GetAll(new CommandDefinition(sql)).ToList();
                response.Data = roles;
                response.StatusCode = HttpStatusCode.OK;
            }
            return response;
        }

        /// <summary>
        /// A roleId with no permission rows still returns OK with an empty list.
        /// </summary>
        public Response<IList<RolePermissions>> GetRolePermissions(int roleId)
        {
            Response<IList<RolePermissions>> response = new()
            {
                Data = null,
                StatusCode = HttpStatusCode.NotFound
            };
            using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
            {
                string sql = "SELECT * FROM RolePermissions WHERE RoleId =" + roleId.ToString();
                var roles = unitOfWork.RolePermissionsRepository.GetAll(new CommandDefinition(sql)).ToList();
                response.Data = roles;
                response.StatusCode = HttpStatusCode.OK;
            }
            return response;
        }

    }
}
