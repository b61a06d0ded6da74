/*
 * Tests the customer-facing service: sign-up, sign-in, profile and password updates, estimates and
 * the forgotten-password mail. The constructor signs up one customer before every test, so each
 * test starts with that account and password in a new database. The SignIn helper returns only the
 * status code for that account. The mail test first sets the SMTP port in the shared configuration
 * to force a failure, then points it at a local MailServer and reads back the delivered message.
 */
using System.Net;
using CYRAREL.ADV.Infrastructure.Models.Custom.Requests;
using Xunit;

namespace CYRAREL.ADV.Tests
{
    public class SiteServiceTests : ServiceHost
    {
        private const string Email = "ann@site.test";

        public SiteServiceTests()
        {
            Site.SignUp(new CustomerSignupRequest { EmailAddress = Email, FirstName = "Ann", LastName = "Lee", Password = "pw-1", City = "Leeds", Country = "UK", PostalCode = "LS1", State = "West Yorkshire" });
        }

        private HttpStatusCode SignIn(string password)
        {
            return Site.SignIn(new CustomerSignInRequest { LoginId = Email, Password = password }).StatusCode;
        }

        [Fact]
        public void SignUpCreatesACustomerOncePerEmail()
        {
            var signedUp = Site.SignUp(new CustomerSignupRequest { EmailAddress = "bob@site.test", FirstName = "Bob", LastName = "Ray", Password = "pw", City = "York" });

            Assert.Equal(HttpStatusCode.OK, signedUp.StatusCode);
            Assert.Equal(("bob@site.test", "Bob Ray", "CUSTOMER", "York"), (signedUp.Data!.LoginId, signedUp.Data.Name, signedUp.Data.Type, signedUp.Data.City));
            Assert.Equal(new[] { "ann@site.test", "bob@site.test" }, Core.GetCustomers().Data!.Select(c => c.EmailAddress).OrderBy(e => e));
            var bob = Core.GetCustomers().Data!.Single(c => c.EmailAddress == "bob@site.test");
            Assert.NotEqual("pw", bob.PasswordSalt);
            // The stored password is checked by rehashing the plain password with the stored salt
            // through the same utility.
            Assert.Equal(Utility.HashPassword(bob.PasswordSalt!, "pw"), bob.Password);
            // A second sign-up with an existing email throws a plain Exception whose message names
            // that email.
            var again = Assert.Throws<Exception>(() => Site.SignUp(new CustomerSignupRequest { EmailAddress = Email, Password = "x" }));
            Assert.Contains(Email, again.Message);
        }

        [Fact]
        public void SignInChecksThePassword()
        {
            var signedIn = Site.SignIn(new CustomerSignInRequest { LoginId = Email, Password = "pw-1" });
            var wrong = Site.SignIn(new CustomerSignInRequest { LoginId = Email, Password = "pw-2" });

            Assert.Equal((HttpStatusCode.OK, "Signed in successfully.", "Ann", "LS1"), (signedIn.StatusCode, signedIn.ReasonPhrase, signedIn.Data!.FirstName, signedIn.Data.PostalCode));
            // A wrong password gives NotFound with no data, not a different status.
            Assert.Equal((HttpStatusCode.NotFound, "The password is not correct."), (wrong.StatusCode, wrong.ReasonPhrase));
            Assert.Null(wrong.Data);
        }

        [Fact]
        public void ProfileIsReadAndUpdated()
        {
            var updated = Site.UpdateProfile(new CustomerSignupRequest { EmailAddress = Email, FirstName = "Anne", LastName = "Lee", City = "York", BirthDate = new DateTime(1990, 5, 17) }, 0);
            // An unknown email gives OK with false rather than NotFound, while reading the profile
            // of that email gives NotFound.
            var unknown = Site.UpdateProfile(new CustomerSignupRequest { EmailAddress = "nobody@site.test" }, 0);

            var profile = Site.GetProfile(Email);

            Assert.True(updated.Data);
            Assert.Equal((HttpStatusCode.OK, "Anne", "York", new DateTime(1990, 5, 17)), (profile.StatusCode, profile.Data!.FirstName, profile.Data.City, profile.Data.BirthDate));
            Assert.Equal((HttpStatusCode.OK, false), (unknown.StatusCode, unknown.Data));
            Assert.Equal(HttpStatusCode.NotFound, Site.GetProfile("nobody@site.test").StatusCode);
        }

        [Fact]
        public void UpdatePasswordChangesAKnownAccountOnly()
        {
            // Takes the new password and salt. Afterwards only the new password signs in.
            var updated = Site.UpdatePassword(Email, "pw-2", "salt-2");
            var unknown = Site.UpdatePassword("nobody@site.test", "pw-3", "salt-3");

            Assert.True(updated.Data);
            Assert.Equal((HttpStatusCode.OK, HttpStatusCode.NotFound), (SignIn("pw-2"), SignIn("pw-1")));
            Assert.False(unknown.Data);
            // For an unknown account the reason is also written to the response body.
            Assert.Equal("Account does not exist.", unknown.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void EstimatesAreSavedWithAPlanAndListedForTheirCustomer()
        {
            long group = Catalogue.PostCategoryGroup(new CategoryGroupRequest { Name = "Kitchens", Logo = "groups/kitchen.png", Categories = new() }).Data;
            var saved = Site.Estimates(new EstimateRequest { UserId = Email, PlanName = "Basic", PlanPrice = 3500.75m, CategoryGroupId = group, Question1 = "Size?" });
            Site.Estimates(new EstimateRequest { UserId = Email, PlanName = "Premium", PlanPrice = 250m, CategoryGroupId = group });
            Site.Estimates(new EstimateRequest { UserId = "bob@site.test", PlanName = "Basic", PlanPrice = 100m, CategoryGroupId = group });
            // An estimate lacking a price or a plan name is refused with NotFound and false.
            var noPrice = Site.Estimates(new EstimateRequest { UserId = Email, PlanName = "Free", CategoryGroupId = group });
            var noPlan = Site.Estimates(new EstimateRequest { UserId = Email, PlanPrice = 5m, CategoryGroupId = group });

            // Only this customer's two saved estimates are listed, with the later Premium one
            // ahead of Basic. The other customer's estimate is excluded.
            var own = Site.Estimates(Email).Data!;

            Assert.True(saved.Data);
            Assert.Equal((HttpStatusCode.NotFound, false, false), (noPrice.StatusCode, noPrice.Data, noPlan.Data));
            Assert.Equal(new[] { ("Premium", 250m), ("Basic", 3500.75m) }, own.Select(e => (e.PlanName, e.PlanPrice)));
            Assert.Equal(("Kitchens", "/wwwroot/groups/kitchen.png", "Size?"), (own[1].CategoryGroupName, own[1].CategoryGroupRelativeUrl, own[1].Question1));
        }

        [Fact]
        public void ForgotPasswordMailsTheResetLinkToTheCustomer()
        {
            // Nothing listens on port 1, so sending fails and the call returns false instead of
            // throwing.
            Configuration["SMTP:PORT"] = "1";
            Assert.False(Site.ForgotPassword(Email).Data);
            using (var mail = new MailServer())
            {
                Configuration["SMTP:PORT"] = mail.Port.ToString();

                var sent = Site.ForgotPassword(Email);
                var unknown = Site.ForgotPassword("nobody@site.test");

                Assert.True(sent.Data);
                Assert.False(unknown.Data);
                string message = Assert.Single(mail.Messages());
                Assert.Contains("To: " + Email, message);
                // The reset link carries the login id and the stored salt as its key. The salt is
                // read through Core, where this is the only customer.
                Assert.Contains("http://localhost:4200/update-password?loginId=ann@site.test&key=" + Core.GetCustomers().Data![0].PasswordSalt, message);
                Assert.DoesNotContain("pw-1", message);
                Assert.Contains("Dear Ann Lee,", message);
            }
        }
    }
}
