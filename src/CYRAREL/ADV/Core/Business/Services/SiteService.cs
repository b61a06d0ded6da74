/*
 * Handles the site's customer accounts and estimate requests: sign-up, sign-in, profile reads and
 * edits, the forgot-password email, password changes, and saving and listing estimates. Each
 * public method first builds a default response with false or null data and fills it in only on
 * its success path, so callers must read StatusCode and Data together. All of these defaults start
 * as NotFound except the forgot-password one, which starts as OK. Each operation wraps the one
 * injected connection in its own unit of work and disposes it when done. Customer lookups select
 * by EmailAddress, so the email address serves as the login id.
 */
using Dapper;
using CYRAREL.ADV.Core.Common;
using CYRAREL.ADV.Infrastructure.Interfaces;
using CYRAREL.ADV.Infrastructure.Interfaces.Business;
using CYRAREL.ADV.Infrastructure.Models.Custom.Requests;
using CYRAREL.ADV.Infrastructure.Models.Custom.Responses;
using CYRAREL.ADV.Infrastructure.Models.Database;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Net;
using System.Security.Cryptography;

namespace CYRAREL.ADV.Core.Business.Services
{
    public class SiteService : ISiteService
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Shared by every method; none of them keeps a unit of work open past its own call.
        /// </summary>
        private readonly IDbConnection _connection;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Supplies password hashing and email sending; the sign-up, sign-in and password-change
        /// paths all rely on HashPassword taking the salt first.
        /// </summary>
        private readonly IUtilityFunctions _utilityFunctions;

        public SiteService(ILogger logger, IDbConnection connection, IConfiguration configuration, IUtilityFunctions utilityFunctions)
        {
            _connection = connection;
            _logger = logger;
            _configuration = configuration;
            _utilityFunctions = utilityFunctions;
        }

        /// <summary>
        /// Saves a new estimate from the request and reports true with OK once the repository Add
        /// call returns.
        /// </summary>
        public Response<bool> Estimates(EstimateRequest request)
        {
            Response<bool> response = new Response<bool>
            {
                Data = false,
                StatusCode = HttpStatusCode.NotFound
            };

            // The plan name must be non-empty and the price positive; otherwise nothing is written
            // and the caller gets false with NotFound.
            if (!string.IsNullOrEmpty(request.PlanName) && request.PlanPrice > 0)
            {
                using IUnitOfWork unitOfWork = new Repository.Repositories.UnitOfWork(_connection);
                Estimates? dbRecord = null;
                if (dbRecord == null)
                {
                    // The requesting user is stamped as both creator and last modifier, and the
                    // record starts with Status true.
                    dbRecord = new Estimates
                    {
                        PlanName = request.PlanName,
                        PlanPrice = request.PlanPrice,

                        Status = true,
                        UserId = request.UserId,
                        Question1 = request.Question1,
                        Question2 = request.Question2,
                        Question1Document = request.Question1Document,
                        Question2Document = request.Question2Document,
                        Question3 = request.Question3,
                        Question4 = request.Question4,
                        Question5 = request.Question5,
                        Question6 = request.Question6,
                        Question7 = request.Question7,
                        Question8 = request.Question8,
                        CreatedBy = request.UserId,
                        CreatedOn = DateTime.Now,
                        ModifiedBy = request.UserId,
                        ModifiedOn = DateTime.Now,
                        SelectedOptions = request.SelectedOptions,
                        CategoryGroupId = request.CategoryGroupId,
                        City = request.City,
                        Country = request.Country,
                        Landmark = request.Landmark,
                        PostalCode = request.PostalCode,
                        State = request.State,
                        StreetAddress = request.StreetAddress
                    };

                    unitOfWork.EstimatesRepository.Add(dbRecord);
                    response.Data = true;
                    response.StatusCode = HttpStatusCode.OK;
                }
                else
                {
                    dbRecord.EstimateStatus = request.EstimateStatus;
                    dbRecord.ModifiedBy = request.UserId;
                    dbRecord.ModifiedOn = DateTime.Now;
                    unitOfWork.EstimatesRepository.Update(dbRecord);
                    response.Data = true;
                    response.StatusCode = HttpStatusCode.OK;
                }
            }

            return response;
        }

        /// <summary>
        /// Lists one user's estimates, newest first, each with its category group's name and logo
        /// path taken from the join.
        /// </summary>
        public Response<IList<EstimateResponse>> Estimates(string loginId)
        {
            Response<IList<EstimateResponse>> response = new Response<IList<EstimateResponse>>
            {
                Data = null,
                StatusCode = HttpStatusCode.NotFound
            };

            using (IUnitOfWork unitOfWork = new Repository.Repositories.UnitOfWork(_connection))
            {
                IList<EstimateResponse> data = new List<EstimateResponse>();
                var safeLoginId = loginId?.Replace("'", "''");
                var sqlQuery = "SELECT est.*, ctg.Name AS CategoryGroupName, ctg.Logo AS CategoryGroupRelativeUrl FROM Estimates est INNER JOIN CategoryGroups ctg ON est.CategoryGroupId = ctg.Id WHERE est.UserId ='" + safeLoginId + "' ORDER BY est.CreatedOn DESC";

                // A user with no estimates gets an empty list with OK, never the NotFound default.
                data = unitOfWork.GetCustomList<EstimateResponse>(sqlQuery).ToList();
                foreach (var item in data)
                {
                    // Turns the stored logo path into a web-style path, for example
                    // "images\logo.png" becomes "/wwwroot/images/logo.png"; a null logo stays
                    // null.
                    item.CategoryGroupRelativeUrl = item.CategoryGroupRelativeUrl == null ? null : @"/wwwroot/" + item.CategoryGroupRelativeUrl.Replace('\\', '/');
                }

                response.Data = data;
                response.StatusCode = HttpStatusCode.OK;
            }

            return response;
        }

        /// <summary>
        /// Emails the customer a password-reset link; Data tells whether the email went out, and
        /// the status stays OK even when the login id is empty or unknown.
        /// </summary>
        public Response<bool> ForgotPassword(string loginId)
        {
            Response<bool> response = new Response<bool>
            {
                Data = false,
                StatusCode = HttpStatusCode.OK
            };

            // An empty login id skips the lookup, so the caller gets false.
            if (!string.IsNullOrEmpty(loginId))
            {
                var customerInfo = GetCustomer(loginId);
                if (customerInfo != null)
                {
                    // The configured value is a file path, and the file's text is the email body,
                    // which carries {0} and {1} placeholders.
                    string template = System.IO.File.ReadAllText(_configuration.GetSection("EMAILS:FORGOT_PASSWORD_EMAIL_BODY").Value);
                    // Fills {0} with an update-password link built from the configured host URL
                    // and the customer's stored record.
                    template = template.Replace("{0}", _configuration.GetSection("General:APP_HOST_URL").Value + "update-password?loginId=" + customerInfo.EmailAddress + "&key=" + customerInfo.PasswordSalt);
                    // Fills {1} with the first and last name joined by one space.
                    template = template.Replace("{1}", customerInfo.FirstName + " " + customerInfo.LastName);
                    // Subject, sender name and sender address all come from configuration, so an
                    // unset key reaches SendEmail as null.
                    response.Data = _utilityFunctions.SendEmail(customerInfo.EmailAddress,
                        _configuration.GetSection("EMAILS:FORGOT_PASSWORD_EMAIL_SUBJECT").Value,
                        template,
                        _configuration.GetSection("SMTP:FROM_NAME").Value,
                        _configuration.GetSection("SMTP:FROM_EMAIL").Value);
                }
            }

            return response;
        }

        /// <summary>
        /// Returns the stored contact and address details for a login id, or null data with
        /// NotFound when no customer matches.
        /// </summary>
        public Response<CustomerInfoResponse> GetProfile(string loginId)
        {
            Response<CustomerInfoResponse> response = new Response<CustomerInfoResponse>
            {
                Data = null,
                StatusCode = HttpStatusCode.NotFound
            };

            // Unlike sign-in, no account Status check is made here, so an inactive customer's
            // profile is still returned.
            var customerInfo = GetCustomer(loginId);
            if (customerInfo != null)
            {
                var payload = new CustomerInfoResponse
                {
                    EmailAddress = customerInfo.EmailAddress,
                    PhoneNumber = customerInfo.PhoneNumber,
                    BirthDate = customerInfo.BirthDate,
                    FirstName = customerInfo.FirstName,
                    City = customerInfo.City,
                    Country = customerInfo.Country,
                    Landmark = customerInfo.Landmark,
                    LastName = customerInfo.LastName,
                    PostalCode = customerInfo.PostalCode,
                    State = customerInfo.State,
                    StreetAddress = customerInfo.StreetAddress
                };
                response.Data = payload;
                response.StatusCode = HttpStatusCode.OK;
            }

            return response;
        }

        /// <summary>
        /// Checks a login id and password against the stored salted hash and returns the customer's
        /// details on a match.
        /// </summary>
        public Response<CustomerInfoResponse> SignIn(CustomerSignInRequest request)
        {
            Customers? customerInfo = null;
            // The reason phrase starts as the user-not-found message, so empty credentials return
            // it without any lookup.
            Response<CustomerInfoResponse> response = new Response<CustomerInfoResponse>
            {
                Data = null,
                StatusCode = HttpStatusCode.NotFound,
                ReasonPhrase = _configuration.GetSection("MESSAGES:USER_NOT_FOUND").Value
            };

            if (!string.IsNullOrEmpty(request.LoginId) &&
               !string.IsNullOrEmpty(request.Password))
            {
                customerInfo = GetCustomer(request.LoginId);
                // An account whose Status is false is reported exactly like a missing one.
                if (customerInfo != null && customerInfo.Status)
                {
                    // Hashes the supplied password with the customer's own stored salt and
                    // compares the result to the stored hash; only an equal value signs in.
                    if (customerInfo.Password == _utilityFunctions.HashPassword(customerInfo.PasswordSalt, request.Password))
                    {
                        response.Data = new CustomerInfoResponse
                        {
                            EmailAddress = customerInfo.EmailAddress,
                            FirstName = customerInfo.FirstName,
                            LastName = customerInfo.LastName,
                            City = customerInfo.City,
                            Country = customerInfo.Country,
                            PhoneNumber = customerInfo.PhoneNumber,
                            PostalCode = customerInfo.PostalCode,
                            State = customerInfo.State,
                            StreetAddress = customerInfo.StreetAddress,
                            Landmark = customerInfo.Landmark
                        };
                        response.StatusCode = HttpStatusCode.OK;
                        response.ReasonPhrase = _configuration.GetSection("MESSAGES:AUTH_SUCCESS").Value;
                    }
                    else
                    {
                        // A wrong password keeps NotFound and null data and changes only the
                        // message.
                        response.ReasonPhrase = _configuration.GetSection("MESSAGES:PASSWORD_NOT_FOUND").Value;
                    }
                }
                else
                {
                    response.ReasonPhrase = _configuration.GetSection("MESSAGES:USER_NOT_FOUND").Value;
                }
            }

            return response;
        }

        /// <summary>
        /// Creates a customer account keyed by email address and returns its login summary with OK.
        /// </summary>
        public Response<UserInfoResponse> SignUp(CustomerSignupRequest request)
        {
            Response<UserInfoResponse> response = new Response<UserInfoResponse>
            {
                Data = null,
                StatusCode = HttpStatusCode.NotFound
            };

            using (IUnitOfWork unitOfWork = new Repository.Repositories.UnitOfWork(_connection))
            {
                Customers? dbRecord = null;
                var sqlQuery = "SELECT * FROM Customers WHERE EmailAddress=@EmailAddress";
                // Get single record.
                dbRecord = unitOfWork.CustomersRepository.Get(new CommandDefinition(sqlQuery, new { EmailAddress = request.EmailAddress }));
                // A missing record is the only path that creates an account; an existing email
                // throws instead of returning a response.
                if (dbRecord == null)
                {
                    // Each account gets a fresh random salt of 32 hex characters, which is stored
                    // beside the hash it produced.
                    string passwordSalt = RandomNumberGenerator.GetHexString(32);
                    dbRecord = new Customers
                    {
                        FirstName = request.FirstName,
                        LastName = request.LastName,
                        PhoneNumber = request.PhoneNumber,
                        Password = _utilityFunctions.HashPassword(passwordSalt, request.Password),
                        PasswordSalt = passwordSalt,
                        EmailAddress = request.EmailAddress,
                        BirthDate = request.BirthDate,
                        Landmark = request.Landmark,
                        StreetAddress = request.StreetAddress,
                        City = request.City,
                        Country = request.Country,
                        State = request.State,
                        PostalCode = request.PostalCode,
                        Status = true,
                        CreatedBy = "TODO",
                        CreatedOn = DateTime.Now,
                        ModifiedBy = "TODO",
                        ModifiedOn = DateTime.Now
                    };

                    // The response is built from the record passed to Add, with the login id and
                    // email both set to the email address.
                    unitOfWork.CustomersRepository.Add(dbRecord);
                    response.Data = new UserInfoResponse
                    {
                        LoginId = dbRecord.EmailAddress,
                        Email = dbRecord.EmailAddress,
                        Type = "CUSTOMER",
                        Role = 0,
                        Name = dbRecord.FirstName + ' ' + dbRecord.LastName,
                        Designation = dbRecord.City,
                        City = dbRecord.City,
                        Country = dbRecord.Country,
                        PostalCode = dbRecord.PostalCode,
                        State = dbRecord.State,
                    };
                    response.StatusCode = HttpStatusCode.OK;
                }
                else
                {
                    // Callers must handle this exception for duplicate emails; a NotFound response
                    // is never returned on this path.
                    throw new Exception("User already exist against this email address " + request.EmailAddress);
                }
            }

            return response;
        }

        /// <summary>
        /// Stores a new hash of the given password under the given salt for the customer whose
        /// email equals loginId.
        /// </summary>
        public Response<bool> UpdatePassword(string loginId, string password, string passwordSalt)
        {
            Response<bool> response = new Response<bool>
            {
                Data = false,
                StatusCode = HttpStatusCode.NotFound
            };

            using (IUnitOfWork unitOfWork = new Repository.Repositories.UnitOfWork(_connection))
            {
                Customers? dbRecord = null;
                var sqlQuery = "SELECT * FROM Customers WHERE EmailAddress=@EmailAddress";
                // Get single record.
                dbRecord = unitOfWork.CustomersRepository.Get(new CommandDefinition(sqlQuery, new { EmailAddress = loginId }));
                if (dbRecord != null)
                {
                    // The hash and the salt are saved together, so later sign-ins hash with this
                    // same salt.
                    dbRecord.Password = _utilityFunctions.HashPassword(passwordSalt, password);
                    dbRecord.PasswordSalt = passwordSalt;
                    dbRecord.ModifiedBy = "TODO";
                    dbRecord.ModifiedOn = DateTime.Now;
                    // Setting Status to true also makes an inactive account able to sign in again.
                    dbRecord.Status = true;
                    // Update record.
                    unitOfWork.CustomersRepository.Update(dbRecord);
                    response.Data = true;
                    response.StatusCode = HttpStatusCode.OK;
                }
                else
                {
                    // An unknown account still yields OK, so callers tell it apart by false data
                    // and the message in Content.
                    response.Data = false;
                    response.StatusCode = HttpStatusCode.OK;
                    response.Content = new StringContent("Account does not exist.");
                }
            }

            return response;
        }

        /// <summary>
        /// Overwrites a customer's name, phone, birth date and address fields from the request.
        /// </summary>
        public Response<bool> UpdateProfile(CustomerSignupRequest request, long id)
        {
            Response<bool> response = new Response<bool>
            {
                Data = false,
                StatusCode = HttpStatusCode.NotFound
            };

            using (IUnitOfWork unitOfWork = new Repository.Repositories.UnitOfWork(_connection))
            {
                Customers? dbRecord = null;
                var sqlQuery = "SELECT * FROM Customers WHERE EmailAddress=@EmailAddress";
                // Get single record.
                dbRecord = unitOfWork.CustomersRepository.Get(new CommandDefinition(sqlQuery, new { EmailAddress = request.EmailAddress }));
                // The record is found by the request's email address, so the stored email is
                // rewritten with its current value and cannot change here.
                if (dbRecord != null)
                {
                    dbRecord.FirstName = request.FirstName;
                    dbRecord.LastName = request.LastName;
                    dbRecord.PhoneNumber = request.PhoneNumber;
                    dbRecord.EmailAddress = request.EmailAddress;
                    dbRecord.BirthDate = request.BirthDate;
                    dbRecord.Landmark = request.Landmark;
                    dbRecord.StreetAddress = request.StreetAddress;
                    dbRecord.City = request.City;
                    dbRecord.Country = request.Country;
                    dbRecord.City = request.City;
                    dbRecord.State = request.State;
                    dbRecord.PostalCode = request.PostalCode;
                    dbRecord.ModifiedBy = "TODO";
                    dbRecord.ModifiedOn = DateTime.Now;

                    unitOfWork.CustomersRepository.Update(dbRecord);
                    response.Data = true;
                    response.StatusCode = HttpStatusCode.OK;
                }
                else
                {
                    // As with password updates, a missing account returns OK with false data and a
                    // message in Content.
                    response.Data = false;
                    response.StatusCode = HttpStatusCode.OK;
                    response.Content = new StringContent("Account does not exist.");
                }
            }

            return response;
        }

        /// <summary>
        /// This method get customer by its login id.
        /// </summary>
        private Customers? GetCustomer(string loginId)
        {
            // Returns null when no customer has this email address; the unit of work is disposed
            // before the record is returned to the caller.
            Customers? customerInfo = null;
            // Looking for customer account by its login id.
            using (IUnitOfWork unitOfWork = new Repository.Repositories.UnitOfWork(_connection))
            {
                var sqlQuery = "SELECT * FROM Customers WHERE EmailAddress = @EmailAddress";
                // The email is sent as a query parameter, not inserted into the SQL text.
                customerInfo = unitOfWork.CustomersRepository.Get(new CommandDefinition(sqlQuery, new { EmailAddress = loginId }));
            }

            return customerInfo;
        }
    }
}
