/*
 * Runs the library end to end against a fresh database file. It builds settings and helpers,
 * creates four services over one shared connection, saves a category and a product, lists
 * products, signs a customer up and in, lists customers, and tries the same login as staff. Each
 * step prints one console line, and the null-forgiving reads throw if a call returns no Data.
 */
using CYRAREL.ADV.Core.Business.Services;
using CYRAREL.ADV.Core.Common;
using CYRAREL.ADV.Infrastructure.Models.Custom.Requests;
using Me.Core.Business.Services;
using Microsoft.Extensions.Configuration;
using Stubs;

namespace Example
{
    /// <summary>
    /// Uses the library as its caller would: the SQL Server stand-in on a new database file, the
    /// shipped settings, the real logger and utility functions, and the services over them.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            string database = Path.Combine(AppContext.BaseDirectory, "example.db");
            // File.Delete does nothing when the file is absent, so the first run and every later
            // run start without old rows.
            File.Delete(database);
            // The connection is disposed when this block ends, after every service call below.
            using (var connection = SqlServerStandIn.Open(database, Path.Combine(AppContext.BaseDirectory, "Schema.sql")))
            {
                // AddJsonFile is not optional here, so a missing appsettings.json throws.
                // UtilityFunctions later reads SMTP:HOST and SMTP:PORT from it.
                IConfiguration configuration = new ConfigurationBuilder().SetBasePath(AppContext.BaseDirectory).AddJsonFile("appsettings.json").Build();
                var logger = new Logger();
                var utilityFunctions = new UtilityFunctions(configuration);
                var catalogue = new CatalogueService(logger, connection, utilityFunctions);
                var site = new SiteService(logger, connection, configuration, utilityFunctions);
                var core = new CoreService(logger, connection, utilityFunctions);
                var administration = new AdministrationService(logger, connection, configuration, utilityFunctions);

                // Data holds the new category id, which the product below uses as its CategoryId.
                long kitchens = catalogue.PostCategory(new CategoryRequest { Name = "Kitchens", SortOrder = 1 }).Data;
                Console.WriteLine("Saved category Kitchens with id " + kitchens);
                var product = catalogue.PostProducts(new ProductRequest { Name = "Steel sink", CategoryId = kitchens, Status = true, SalesPrice = 149.90m, Tags = "new|steel" });
                Console.WriteLine("Saved product Steel sink with id " + product.Data);
                foreach (var item in catalogue.GetProducts().Data!)
                {
                    Console.WriteLine("Product " + item.Id + ": " + item.Name + " in " + item.Category + ", " + item.SalesPrice + ", tags " + string.Join(", ", item.ProductTags!));
                }

                var signUp = site.SignUp(new CustomerSignupRequest { EmailAddress = "ann@example.test", FirstName = "Ann", LastName = "Lee", Password = "secret", City = "Leeds" });
                Console.WriteLine("Signed up " + signUp.Data!.Name + " as " + signUp.Data.LoginId);
                var signIn = site.SignIn(new CustomerSignInRequest { LoginId = "ann@example.test", Password = "secret" });
                Console.WriteLine("Sign-in: " + signIn.StatusCode + ", " + signIn.ReasonPhrase + " Welcome, " + signIn.Data!.FirstName + " from " + signIn.Data.City);
                Console.WriteLine("Customers in the back office: " + string.Join(", ", core.GetCustomers().Data!.Select(c => c.EmailAddress)));
                // Only ReasonPhrase is read, so a refused sign-in with no Data still prints.
                Console.WriteLine("Staff sign-in with the customer's login: " + administration.SignIn(new SignInRequest { LoginId = "ann@example.test", Password = "secret" }).ReasonPhrase);
            }
        }
    }
}
