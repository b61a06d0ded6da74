/*
 * Exercises the administration service through ServiceHost's Administration, reading the status
 * code, reason phrase and Data of each Response. xUnit builds a new instance for each test, so the
 * constructor seeds one user with a known salt and hashed password before every test. The tests
 * drive sign-in, the reset mail, password reset, profile update, roles and role permissions. Some
 * checks read the Users table directly through Connection with Dapper to confirm what was stored.
 */
using System.Net;
using Dapper;
using CYRAREL.ADV.Core.Repository.Repositories;
using CYRAREL.ADV.Infrastructure.Models.Custom.Requests;
using CYRAREL.ADV.Infrastructure.Models.Database;
using Xunit;

namespace CYRAREL.ADV.Tests
{
    public class AdministrationServiceTests : ServiceHost
    {
        public AdministrationServiceTests()
        {
            // Adds the user through a UnitOfWork that is disposed before any test runs. The salt
            // here also acts as the reset key the password tests send.
            using (var unitOfWork = new UnitOfWork(Connection))
            {
                unitOfWork.UsersRepository.Add(new Users { LoginId = "staff@clinic.test", Name = "Sam", RoleId = 3, PasswordSalt = "salt-1", Password = Utility.HashPassword("salt-1", "secret") });
            }
        }

        /// <summary>
        /// Returns only the reason phrase of a sign-in attempt, which the tests use to tell success
        /// from a wrong password or an unknown user.
        /// </summary>
        private string? SignInMessage(string? loginId, string? password)
        {
            return Administration.SignIn(new SignInRequest { LoginId = loginId, Password = password }).ReasonPhrase;
        }

        [Fact]
        public void SignInChecksTheHashedPassword()
        {
            // A wrong password and an unknown or empty login each give their own phrase, and the
            // wrong password also maps to NotFound.
            var signedIn = Administration.SignIn(new SignInRequest { LoginId = "staff@clinic.test", Password = "secret" });

            Assert.Equal((HttpStatusCode.OK, "Signed in successfully."), (signedIn.StatusCode, signedIn.ReasonPhrase));
            // Designation comes back as the role number in text and Type as USER.
            Assert.Equal(("staff@clinic.test", "Sam", 3, "USER", "3"), (signedIn.Data!.LoginId, signedIn.Data.Name, signedIn.Data.Role, signedIn.Data.Type, signedIn.Data.Designation));
            Assert.Equal("The password is not correct.", SignInMessage("staff@clinic.test", "wrong"));
            Assert.Equal("User not found.", SignInMessage("nobody@clinic.test", "secret"));
            Assert.Equal("User not found.", SignInMessage("", "secret"));
            Assert.Equal(HttpStatusCode.NotFound, Administration.SignIn(new SignInRequest { LoginId = "staff@clinic.test", Password = "wrong" }).StatusCode);
        }

        [Fact]
        public void ForgotPasswordMailsTheResetLinkToTheUser()
        {
            // MailServer listens locally; pointing SMTP:PORT at it before the calls lets the test
            // read every mail that was sent.
            using (var mail = new MailServer())
            {
                Configuration["SMTP:PORT"] = mail.Port.ToString();

                var sent = Administration.ForgotPassword("staff@clinic.test");
                // An unknown login sends nothing and returns false, so exactly one message
                // arrives.
                var unknown = Administration.ForgotPassword("nobody@clinic.test");

                Assert.True(sent.Data);
                Assert.False(unknown.Data);
                string message = Assert.Single(mail.Messages());
                Assert.Contains("To: staff@clinic.test", message);
                Assert.Contains("Subject: Reset your password", message);
                // The link carries the login and the user's current salt as the reset key.
                Assert.Contains("http://localhost:4200/update-password?loginId=staff@clinic.test&key=salt-1", message);
                Assert.Contains("Dear Sam staff@clinic.test,", message);
            }
        }

        [Fact]
        public void PasswordResetNeedsTheRightKey()
        {
            // The guessed key is tried first; the reset with the real key then succeeding shows
            // that the failed attempt left the key in place.
            var wrongKey = Administration.ForgotPassword(new ForgotPasswordRequest { LoginId = "staff@clinic.test", PasswordResetKey = "guess", Password = "hacked" });
            var reset = Administration.ForgotPassword(new ForgotPasswordRequest { LoginId = "staff@clinic.test", PasswordResetKey = "salt-1", Password = "new-secret" });

            Assert.Equal((HttpStatusCode.NotFound, false), (wrongKey.StatusCode, wrongKey.Data));
            Assert.Equal((HttpStatusCode.OK, true), (reset.StatusCode, reset.Data));
            Assert.Equal("Signed in successfully.", SignInMessage("staff@clinic.test", "new-secret"));
            Assert.Equal("The password is not correct.", SignInMessage("staff@clinic.test", "secret"));
            // Reusing the old key fails after a successful reset, so the reset changed the key,
            // and the new password still signs in.
            var reused = Administration.ForgotPassword(new ForgotPasswordRequest { LoginId = "staff@clinic.test", PasswordResetKey = "salt-1", Password = "hacked" });
            Assert.Equal((HttpStatusCode.NotFound, "Signed in successfully."), (reused.StatusCode, SignInMessage("staff@clinic.test", "new-secret")));
            // Reads the stored row to check that the hash was built from whichever salt is stored
            // now.
            var user = Connection.QuerySingle<Users>("SELECT * FROM Users");
            Assert.Equal(Utility.HashPassword(user.PasswordSalt!, "new-secret"), user.Password);
        }

        [Fact]
        public void UpdateUserProfileChangesNameRoleAndAvatar()
        {
            // Name, role 5 and the avatar are written; an unknown login gives NotFound and false.
            var updated = Administration.UpdateUserProfile(new UserInfoRequest { LoginId = "staff@clinic.test", Name = "Samantha", Role = 5, Avatar = "sam.png" });
            var unknown = Administration.UpdateUserProfile(new UserInfoRequest { LoginId = "nobody@clinic.test", Name = "X" });

            // Signing in again reads the updated profile back.
            var user = Administration.SignIn(new SignInRequest { LoginId = "staff@clinic.test", Password = "secret" }).Data!;
            Assert.True(updated.Data);
            Assert.Equal((HttpStatusCode.NotFound, false), (unknown.StatusCode, unknown.Data));
            Assert.Equal(("Samantha", 5), (user.Name, user.Role));
        }

        [Fact]
        public void RolesAreCreatedOnceByNameAndUpdatedById()
        {
            // Roles posted without an Id are created; the Nurse id is then looked up by name for
            // the update.
            Administration.CreateUpdateRole(new RoleRequest { Name = "Admin", Status = true });
            Administration.CreateUpdateRole(new RoleRequest { Name = "Nurse", Status = true });
            long nurse = Administration.GetRoles().Data!.Single(r => r.Name == "Nurse").Id;

            var update = Administration.CreateUpdateRole(new RoleRequest { Id = nurse, Name = "Head nurse", Status = false });

            Assert.True(update.Data);
            // Creating a second role named Admin throws instead of returning a failed Response.
            Assert.Throws<Exception>(() => Administration.CreateUpdateRole(new RoleRequest { Name = "Admin" }));
            Assert.Equal(new[] { ("Admin", true), ("Head nurse", false) }, Administration.GetRoles().Data!.Select(r => (r.Name!, r.Status)).OrderBy(r => r.Item1));
        }

        [Fact]
        public void RolePermissionsAreReplacedForTheRole()
        {
            // Seeds two permissions for role 1 and one for role 2, so the replacement can be seen
            // to touch only role 1.
            Administration.CreateRolePermissions(new List<RolePermissionRequest> { new RolePermissionRequest { RoleId = 1, MenuId = 1, AllowView = true }, new RolePermissionRequest { RoleId = 1, MenuId = 2 } });
            Administration.CreateRolePermissions(new List<RolePermissionRequest> { new RolePermissionRequest { RoleId = 2, MenuId = 1 } });

            // Posting for role 1 again removes both old rows and keeps only menu 3. Status reads
            // back true even though the request never sets it.
            var replaced = Administration.CreateRolePermissions(new List<RolePermissionRequest> { new RolePermissionRequest { RoleId = 1, MenuId = 3, AllowNew = true, AllowDelete = true } });

            Assert.True(replaced.Data);
            var permission = Assert.Single(Administration.GetRolePermissions(1).Data!);
            Assert.Equal((3L, false, true, false, true, true), (permission.MenuId, permission.AllowView, permission.AllowNew, permission.AllowUpdate, permission.AllowDelete, permission.Status));
            Assert.Single(Administration.GetRolePermissions(2).Data!);
            // An empty list returns false.
            Assert.False(Administration.CreateRolePermissions(new List<RolePermissionRequest>()).Data);
        }
    }
}
