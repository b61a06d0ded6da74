/*
 * Handles create, read, update and delete work for contacts, libraries, appointments, blog posts,
 * menus, customers and estimates over one injected database connection. Each public method opens
 * its own unit of work on that shared connection, builds SQL text, runs it through Dapper with
 * CommandFlags.NoCache via a repository or the unit of work's custom-list query, and disposes the
 * unit of work when its using block ends. Each result is wrapped in a Response<T> that starts as
 * NotFound and is switched to OK once the work inside the block finishes without throwing. The
 * create-or-update methods branch on Id > 0: a positive Id loads the row, copies the request
 * fields onto it and updates it, and any other Id builds a new entity with creation stamps and
 * adds it. The methods share no state beyond the three injected dependencies and need no
 * particular call order.
 */
using Dapper;
using CYRAREL.ADV.Core.Common;
using CYRAREL.ADV.Core.Repository.Repositories;
using CYRAREL.ADV.Infrastructure.Interfaces;
using CYRAREL.ADV.Infrastructure.Interfaces.Business;
using CYRAREL.ADV.Infrastructure.Models.Custom.Requests;
using CYRAREL.ADV.Infrastructure.Models.Custom.Responses;
using CYRAREL.ADV.Infrastructure.Models.Database;
using System.Data;
using System.Net;

namespace Me.Core.Business.Services
{
    /// <summary>
    /// Every method follows the same shape: preset a NotFound response, do the work inside a using
    /// block over a new UnitOfWork, then mark the response OK. An exception thrown inside the
    /// block, such as from Enum.Parse or the database, leaves the method before any response is
    /// returned.
    /// </summary>
    public class CoreService : ICoreService
    {
        /// <summary>
        /// Assigned in the constructor; none of the methods shown here write to it.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// One connection is handed to every UnitOfWork this service creates, so all of the methods
        /// run their commands over this same connection object.
        /// </summary>
        private readonly IDbConnection _connection;
        private readonly IUtilityFunctions _utilityFunctions;

        /// <summary>
        /// Only stores the three dependencies. No connection is opened and no query runs until a
        /// method is called.
        /// </summary>
        public CoreService(ILogger logger, IDbConnection connection, IUtilityFunctions utilityFunctions)
        {
            _connection = connection;
            _logger = logger;
            _utilityFunctions = utilityFunctions;
        }

        /// <summary>
        /// Returns the contact's Id in Data. On insert, this is the value that Add returns.
        /// </summary>
        public Response<long> CreateOrUpdateContact(ContactRequest request)
        {
            // Data 0 with NotFound is only what the caller sees if the block throws. Every path
            // that completes the block overwrites both values.
            var result = new Response<long>() { Data = 0, StatusCode = HttpStatusCode.NotFound };
            using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
            {
                Contacts contact = null;

                // Zero or negative Ids mean insert. A positive Id means update only if a row with
                // that Id exists.
                if (request.Id > 0)
                {
                    // Only the numeric Id is concatenated into the text. With NoCache, Dapper does
                    // not keep a cache entry for each distinct SQL string this produces.
                    var sql = "SELECT * FROM Contacts WHERE Id=" + request.Id.ToString();
                    contact = unitOfWork.ContactsRepository.Get(new CommandDefinition(sql, flags: CommandFlags.NoCache));

                    // When no row matches the Id, nothing is written, yet the method still returns
                    // OK with Data equal to the requested Id.
                    if (contact is not null)
                    {
                        // EntityId and the Created fields are not copied on update, so a contact
                        // keeps the owner and creation stamp it was inserted with.
                        contact.Name = request.Name;
                        contact.Status = request.Status;
                        contact.Gender = request.Gender;
                        contact.Mobile = request.Mobile;
                        contact.Designation = request.Designation;
                        contact.Email = request.Email;
                        contact.Phone = request.Phone;
                        contact.Address = request.Address;
                        contact.DOB = request.DOB;
                        contact.Country = request.Country;
                        contact.City = request.City;
                        contact.State = request.State;
                        contact.ZipCode = request.ZipCode;
                        contact.ModifiedBy = "TODO";
                        // DateTime.Now is local server time, not UTC. The same applies to every
                        // Created and Modified stamp in this service.
                        contact.ModifiedOn = DateTime.Now;

                        unitOfWork.ContactsRepository.Update(contact);
                    }

                }
                else
                {
                    // New contacts always start with Status true, whatever the request carries.
                    contact = new Contacts()
                    {
                        Status = true,
                        EntityId = request.EntityId,
                        Email = request.Email,
                        Name = request.Name,
                        Designation = request.Designation,
                        Phone = request.Phone,
                        Gender = request.Gender,
                        Mobile = request.Mobile,
                        DOB = request.DOB,
                        City = request.City,
                        State = request.State,
                        ZipCode = request.ZipCode,
                        Country = request.Country,
                        Address = request.Address,
                        CreatedBy = "TODO",
                        CreatedOn = DateTime.Now,
                        ModifiedBy = "TODO",
                        ModifiedOn = DateTime.Now,
                    };
                    // Writing the result of Add back into request.Id changes the caller's request
                    // object, and that same value is then returned as Data.
                    request.Id = unitOfWork.ContactsRepository.Add(contact);
                }
                // On update this is the Id the caller sent. On insert it is the value Add
                // returned.
                result.Data = request.Id;
                result.StatusCode = HttpStatusCode.OK;
            }
            return result;
        }

        /// <summary>
        /// Unlike the contact method, this returns only a flag, so callers don't learn the Id of a
        /// newly added library.
        /// </summary>
        public Response<bool> CreateOrUpdateLibrary(LibraryRequest request)
        {
            var result = new Response<bool>() { Data = false, StatusCode = HttpStatusCode.NotFound };
            using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
            {
                Libraries library = null;
                // The conversion happens before the insert/update branch. A Library value that
                // Enum.Parse cannot map to a LibraryTypes member throws, even for an update, which
                // never reads libraryType.
                var libraryType = (LibraryTypes)Enum.Parse(typeof(LibraryTypes), request.Library.ToString());

                if (request.Id > 0)
                {
                    var sql = "SELECT * FROM Libraries WHERE Id=" + request.Id.ToString();
                    library = unitOfWork.LibraryRepository.Get(new CommandDefinition(sql, flags: CommandFlags.NoCache));

                    if (library is not null)
                    {
                        // Entity is not copied on update, so a library stays under the library
                        // type it was created with.
                        library.Name = request.Name;
                        library.Status = request.Status;
                        library.Logo = request.Logo;
                        library.Type = request.Type;
                        library.Email = request.Email;
                        library.Phone = request.Phone;
                        library.Level = request.Level;
                        library.ParentId1 = request.ParentId1;
                        library.ParentId2 = request.ParentId2;
                        library.ParentId3 = request.ParentId3;
                        library.ParentId4 = request.ParentId4;
                        library.ParentId5 = request.ParentId5;
                        library.Strength = request.Strength;
                        library.ModifiedBy = "TODO";
                        library.ModifiedOn = DateTime.Now;

                        unitOfWork.LibraryRepository.Update(library);
                    }

                }
                else
                {
                    library = new Libraries()
                    {
                        Status = true,
                        Entity = libraryType.ToString(),
                        Email = request.Email,
                        Logo = request.Logo,
                        Name = request.Name,
                        Phone = request.Phone,
                        Type = request.Type,
                        Level = request.Level,
                        ParentId1 = request.ParentId1,
                        ParentId2 = request.ParentId2,
                        ParentId3 = request.ParentId3,
                        ParentId4 = request.ParentId4,
                        ParentId5 = request.ParentId5,
                        Strength = request.Strength,
                        CreatedBy = "TODO",
                        CreatedOn = DateTime.Now,
                        ModifiedBy = "TODO",
                        ModifiedOn = DateTime.Now,
                    };
                    unitOfWork.LibraryRepository.Add(library);
                }
                // This is set to true whether a row was added, updated, or, for a positive Id with
                // no matching row, left untouched.
                result.Data = true;
                result.StatusCode = HttpStatusCode.OK;
            }
            return result;
        }

        /// <summary>
        /// All contacts whose EntityId matches are returned. No matches give an empty list with OK,
        /// not NotFound.
        /// </summary>
        public Response<IList<Contacts>> GetContacts(long entityId)
        {
            var result = new Response<IList<Contacts>>() { Data = null, StatusCode = HttpStatusCode.NotFound };
            using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
            {
                var sql = "SELECT * FROM Contacts WHERE EntityId=" + entityId.ToString();
                result.Data = unitOfWork.ContactsRepository.GetAll(new CommandDefinition(sql, flags: CommandFlags.NoCache)).ToList();
                result.StatusCode = HttpStatusCode.OK;
            }
            return result;
        }

        /// <summary>
        /// Returns every library of the given type. Each row carries the names of up to five parent
        /// libraries, taken from five self-joins on the same table.
        /// </summary>
        public Response<IList<LibraryResponse>> GetLibraries(LibraryTypes libraryType)
        {
            var result = new Response<IList<LibraryResponse>>() { Data = null, StatusCode = HttpStatusCode.NotFound };
            using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
            {
                // LEFT OUTER JOINs keep a library even when a ParentIdN is null or points to no
                // row. In that case the matching ParentN alias comes back null. Dapper maps the
                // aliases Parent1 to Parent5 onto LibraryResponse properties with those names.
                var sql = "SELECT libs.*, lib1.Name AS Parent1, lib2.Name AS Parent2, lib3.Name AS Parent3, lib4.Name AS Parent4, lib5.Name AS Parent5 "
                    + "from Libraries AS libs "
                    + "LEFT OUTER JOIN Libraries lib1 ON libs.ParentId1 = lib1.Id "
                    + "LEFT OUTER JOIN Libraries lib2 ON libs.ParentId2 = lib2.Id "
                    + "LEFT OUTER JOIN Libraries lib3 ON libs.ParentId3 = lib3.Id "
                    + "LEFT OUTER JOIN Libraries lib4 ON libs.ParentId4 = lib4.Id "
                    + "LEFT OUTER JOIN Libraries lib5 ON libs.ParentId5 = lib5.Id "
                    + "WHERE libs.Entity='" + libraryType.ToString() + "'";
                result.Data = unitOfWork.GetCustomList<LibraryResponse>(new CommandDefinition(sql, flags: CommandFlags.NoCache)).ToList();
                result.StatusCode = HttpStatusCode.OK;
            }
            return result;
        }

        /// <summary>
        /// Filters only on ParentId1, so a library linked to parentId only through ParentId2 to
        /// ParentId5 is not returned.
        /// </summary>
        public Response<IList<LibraryResponse>> GetLibraries(LibraryTypes libraryType, long parentId)
        {
            var result = new Response<IList<LibraryResponse>>() { Data = null, StatusCode = HttpStatusCode.NotFound };
            using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
            {
                // This query selects no Parent1 to Parent5 aliases, so those LibraryResponse
                // properties keep their default values on the rows returned here.
                var sql = "SELECT * FROM Libraries WHERE Entity='" + libraryType.ToString() + "' AND ParentId1 = " + parentId.ToString();
                result.Data = unitOfWork.GetCustomList<LibraryResponse>(new CommandDefinition(sql, flags: CommandFlags.NoCache)).ToList();
                result.StatusCode = HttpStatusCode.OK;
            }
            return result;
        }

        /// <summary>
        /// Only menus whose Status column equals 1 are returned, in whatever order the database
        /// yields them, since no ORDER BY is given.
        /// </summary>
        public Response<IList<Menus>> GetMenus()
        {
            var result = new Response<IList<Menus>>() { Data = null, StatusCode = HttpStatusCode.NotFound };
            using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
            {
                var sql = "SELECT * FROM Menus WHERE Status=1";
                result.Data = unitOfWork.MenuRepository.GetAll(new CommandDefinition(sql, flags: CommandFlags.NoCache)).ToList();
                result.StatusCode = HttpStatusCode.OK;
            }
            return result;
        }

        /// <summary>
        /// The status arrives as a string and is stored as a string, unlike libraries, whose type
        /// is stored as an enum name.
        /// </summary>
        public Response<bool> CreateOrUpdateAppointment(AppointmentRequest request)
        {
            var result = new Response<bool>() { Data = false, StatusCode = HttpStatusCode.NotFound };
            using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
            {
                Appointments appointment = null;
                // The parse runs before any database read, so a status name that Enum.Parse
                // rejects stops the method with an exception before anything is saved. The value
                // stored is request.Status exactly as given, not the parsed enum.
                var appointmentStatus = (AppointmentStatuses)Enum.Parse(typeof(AppointmentStatuses), request.Status);

                if (request.Id > 0)
                {
                    var sql = "SELECT * FROM Appointments WHERE Id=" + request.Id.ToString();
                    appointment = unitOfWork.AppointmentsRepository.Get(new CommandDefinition(sql, flags: CommandFlags.NoCache));

                    // When no appointment has this Id, nothing is written, yet the method still
                    // reports OK with Data true.
                    if (appointment is not null)
                    {
                        appointment.PatientId = request.PatientId;
                        appointment.PhysicianId = request.PhysicianId;
                        appointment.Status = request.Status;
                        appointment.AppointmentAt = request.AppointmentTime;
                        appointment.ModifiedBy = "SYSTEM";
                        appointment.ModifiedOn = DateTime.Now;
                        appointment.Instructions = request.Instructions;

                        unitOfWork.AppointmentsRepository.Update(appointment);
                    }

                }
                else
                {
                    // New appointments take their Status from the request instead of a fixed
                    // default.
                    appointment = new Appointments()
                    {
                        Instructions = request.Instructions,
                        AppointmentAt = request.AppointmentTime,
                        PatientId = request.PatientId,
                        PhysicianId = request.PhysicianId,
                        Status = request.Status, 
                        CreatedBy = "TODO",
                        CreatedOn = DateTime.Now,
                        ModifiedBy = "TODO",
                        ModifiedOn = DateTime.Now,
                    };
                    unitOfWork.AppointmentsRepository.Add(appointment);
                }
                result.Data = true;
                result.StatusCode = HttpStatusCode.OK;
            }
            return result;
        }

        /// <summary>
        /// Returns appointments whose calendar day falls within dtFrom to dtTo, inclusive at both
        /// ends. The names of the physician and patient are both looked up in the Contacts table.
        /// </summary>
        public Response<IList<AppointmentResponse>> GetAppointments(DateTime dtFrom, DateTime dtTo)
        {
            var result = new Response<IList<AppointmentResponse>>() { Data = null, StatusCode = HttpStatusCode.NotFound };
            using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
            {

                // Both joins hit Contacts under different aliases. LEFT OUTER keeps an appointment
                // whose physician or patient row is missing, with a null name.
                var sql = "SELECT app.*, physician.Name AS PhysicianName, patient.Name AS PatientName FROM Appointments as app LEFT OUTER JOIN Contacts AS physician ON app.PhysicianId = physician.Id LEFT OUTER JOIN Contacts patient ON app.PatientId = patient.Id";
                // FORMAT (a SQL Server function) reduces AppointmentAt to a zero-padded yyyy-MM-dd
                // string, so BETWEEN compares text that sorts like dates and ignores the time of
                // day. Passing the same day as both bounds returns every appointment on that day,
                // and a dtFrom later than dtTo returns nothing.
                sql += " WHERE FORMAT(AppointmentAt, 'yyyy-MM-dd') BETWEEN '" + dtFrom.ToString("yyyy-MM-dd") + "' AND '" + dtTo.ToString("yyyy-MM-dd") + "'";
                result.Data = unitOfWork.GetCustomList<AppointmentResponse>(new CommandDefinition(sql, flags: CommandFlags.NoCache)).ToList();
                result.StatusCode = HttpStatusCode.OK;
            }
            return result;
        }
        /// <summary>
        /// Filters by patient or by physician, never both at once.
        /// </summary>
        public Response<IList<AppointmentResponse>> GetAppointments(long patientId, long physicianId)
        {
            var result = new Response<IList<AppointmentResponse>>() { Data = null, StatusCode = HttpStatusCode.NotFound };
            using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
            {

                var sql = "SELECT app.*, physician.Name AS PhysicianName, patient.Name AS PatientName FROM Appointments as app LEFT OUTER JOIN Contacts AS physician ON app.PhysicianId = physician.Id LEFT OUTER JOIN Contacts patient ON app.PatientId = patient.Id";
                // patientId takes precedence: when it is positive, physicianId is ignored. If
                // neither Id is positive, no WHERE is appended and every appointment is returned.
                if (patientId > 0)
                {
                    sql += " WHERE app.PatientId =" + patientId.ToString();
                }
                else if (physicianId > 0)
                {
                    sql += " WHERE app.PhysicianId =" + physicianId.ToString();
                }
                result.Data = unitOfWork.GetCustomList<AppointmentResponse>(new CommandDefinition(sql, flags: CommandFlags.NoCache)).ToList();
                result.StatusCode = HttpStatusCode.OK;
            }
            return result;
        }
        
        /// <summary>
        /// Returns OK with true only when a row existed and was passed to Delete. A non-positive or
        /// unknown Id returns NotFound and false.
        /// </summary>
        public Response<bool> DeleteLibrary(long id)
        {
            var result = new Response<bool>() { Data = false, StatusCode = HttpStatusCode.NotFound };
            // A non-positive Id skips creating a unit of work altogether.
            if (id > 0)
            {
                using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
                {
                    var sql = "SELECT * FROM Libraries WHERE Id=" + id.ToString();
                    var library = unitOfWork.LibraryRepository.Get(new CommandDefinition(sql, flags: CommandFlags.NoCache));
                    // Delete receives the loaded entity rather than the raw Id, so the row must be
                    // read first.
                    if (library is not null)
                    {
                        unitOfWork.LibraryRepository.Delete(library);
                        result.Data = true;
                        result.StatusCode = HttpStatusCode.OK;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Mirrors DeleteLibrary for contacts: OK and true only when the Id is positive and a
        /// matching row was found and deleted.
        /// </summary>
        public Response<bool> DeleteContact(long id)
        {
            var result = new Response<bool>() { Data = false, StatusCode = HttpStatusCode.NotFound };
            if (id > 0)
            {
                using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
                {
                    var sql = "SELECT * FROM Contacts WHERE Id=" + id.ToString();
                    var contact = unitOfWork.ContactsRepository.Get(new CommandDefinition(sql, flags: CommandFlags.NoCache));
                    if (contact is not null)
                    {
                        unitOfWork.ContactsRepository.Delete(contact);
                        result.Data = true;
                        result.StatusCode = HttpStatusCode.OK;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Follows the same Id &gt; 0 update-or-insert rule as the other create-or-update methods
        /// and returns only a success flag.
        /// </summary>
        public Response<bool> CreateOrUpdateBlogPost(BlogPostRequest request)
        {
            var result = new Response<bool>() { Data = false, StatusCode = HttpStatusCode.NotFound };
            using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
            {
                BlogPosts blogPost = null;

                if (request.Id > 0)
                {
                    var sql = "SELECT * FROM BlogPosts WHERE Id=" + request.Id.ToString();
                    blogPost = unitOfWork.BlogPostsRepository.Get(new CommandDefinition(sql, flags: CommandFlags.NoCache));

                    // When the Id matches no post, nothing is written, yet the method still
                    // returns OK with Data true.
                    if (blogPost is not null)
                    {
                        blogPost.CategoryGroupId = request.CategoryGroupId;
                        blogPost.Title = request.Title;
                        // On update, Status comes from the request, so a post can be switched off
                        // here. On insert it is always true.
                        blogPost.Status = request.Status;
                        blogPost.Author = request.Author;
                        blogPost.IsPublished = request.IsPublished;
                        blogPost.ContentDetail = request.ContentDetail;
                        blogPost.Link = request.Link;
                        blogPost.Tags = request.Tags;
                        blogPost.SortOrder = request.SortOrder;
                        blogPost.BackgroundImage = request.BackgroundImage;
                        blogPost.PostDate = request.PostDate;
                        blogPost.ModifiedBy = "SYSTEM";
                        blogPost.ModifiedOn = DateTime.Now;

                        unitOfWork.BlogPostsRepository.Update(blogPost);
                    }

                }
                else
                {
                    // Id is not set here. The new post's key is whatever Add assigns, and this
                    // method does not return it.
                    blogPost = new BlogPosts()
                    {
                        Status = true,
                        Tags = request.Tags,
                        Title = request.Title,
                        Author = request.Author,
                        CategoryGroupId = request.CategoryGroupId,
                        ContentDetail = request.ContentDetail,
                        Link = request.Link,
                        IsPublished = request.IsPublished,
                        CreatedBy = "TODO",
                        CreatedOn = DateTime.Now,
                        ModifiedBy = "TODO",
                        ModifiedOn = DateTime.Now,
                        BackgroundImage = request.BackgroundImage,
                        PostDate = request.PostDate,
                        SortOrder = request.SortOrder,
                    };
                    unitOfWork.BlogPostsRepository.Add(blogPost);
                }
                result.Data = true;
                result.StatusCode = HttpStatusCode.OK;
            }
            return result;
        }

        /// <summary>
        /// Returns every blog post, published or not, ordered by SortOrder, each mapped to a
        /// response that includes a split tag list and a derived image URL.
        /// </summary>
        public Response<IList<BlogPostResponse>> GetBlogPosts(string webRootPath)
        {
            var result = new Response<IList<BlogPostResponse>>() { Data = null, StatusCode = HttpStatusCode.NotFound };
            using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
            {
                var sql = "SELECT * FROM BlogPosts ORDER BY SortOrder";
                // TagsList splits the stored pipe-delimited Tags, so "news|tips" becomes ["news",
                // "tips"]. Null Tags give a null list, and an empty string gives a list holding
                // one empty string. BackgroundImageRelativeUrl keeps only the file name, so a
                // stored "images/a.png" becomes "/wwwroot/CATEGORY_IMAGES/a.png". A null
                // BackgroundImage leaves just the folder prefix.
                result.Data = unitOfWork.BlogPostsRepository.GetAll(new CommandDefinition(sql, flags: CommandFlags.NoCache)).ToList().Select(o => new BlogPostResponse()
                {
                    Id = o.Id,
                    Author = o.Author,
                    CategoryGroupId = o.CategoryGroupId,
                    ContentDetail = o.ContentDetail,
                    IsPublished = o.IsPublished,
                    Link = o.Link,
                    Status = o.Status,
                    Tags = o.Tags,
                    Title = o.Title,
                    TagsList = o.Tags?.Split('|').ToList(),
                    SortOrder = o.SortOrder,
                    BackgroundImage = o.BackgroundImage,
                    PostDate = o.PostDate,
                    BackgroundImageRelativeUrl = "/wwwroot/CATEGORY_IMAGES/" + Path.GetFileName(o.BackgroundImage),
                }).ToList();
                result.StatusCode = HttpStatusCode.OK;
            }
            return result;
        }

        /// <summary>
        /// Returns all customers, newest CreatedOn first, with no filtering.
        /// </summary>
        public Response<IList<Customers>> GetCustomers()
        {
            var result = new Response<IList<Customers>>() { Data = null, StatusCode = HttpStatusCode.NotFound };
            using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
            {
                var sql = "SELECT * FROM Customers ORDER BY CreatedOn DESC";
                result.Data = unitOfWork.CustomersRepository.GetAll(new CommandDefinition(sql, flags: CommandFlags.NoCache)).ToList();
                result.StatusCode = HttpStatusCode.OK;
            }
            return result;
        }

        /// <summary>
        /// Returns every estimate with its category group's name and logo path, newest first.
        /// </summary>
        public Response<IList<EstimateResponse>> GetEstimates()
        {
            var result = new Response<IList<EstimateResponse>>() { Data = null, StatusCode = HttpStatusCode.NotFound };
            using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
            {
                IList<EstimateResponse> list = new List<EstimateResponse>();
                // The INNER JOIN drops any estimate whose CategoryGroupId matches no
                // CategoryGroups row. The logo column is aliased into CategoryGroupRelativeUrl so
                // it can be rewritten below.
                var sql = "SELECT est.*, ctg.Name AS CategoryGroupName, ctg.Logo AS CategoryGroupRelativeUrl FROM Estimates est INNER JOIN CategoryGroups ctg ON est.CategoryGroupId = ctg.Id ORDER BY est.CreatedOn DESC";
                // This call passes the bare SQL string instead of a CommandDefinition, so it goes
                // through a different GetCustomList overload than the other queries, without
                // NoCache.
                list = unitOfWork.GetCustomList<EstimateResponse>(sql).ToList();
                foreach (var item in list)
                {
                    // Backslashes become forward slashes and the result is rooted under /wwwroot/,
                    // so "CATEGORY_IMAGES\logo.png" becomes "/wwwroot/CATEGORY_IMAGES/logo.png".
                    // Null logos stay null rather than becoming the bare prefix.
                    item.CategoryGroupRelativeUrl = item.CategoryGroupRelativeUrl == null ? null : "/wwwroot/" + item.CategoryGroupRelativeUrl.Replace('\\', '/');
                }
                result.Data = list;
                result.StatusCode = HttpStatusCode.OK;
            }
            return result;
        }

        /// <summary>
        /// Same shape as GetEstimates, limited to one user's estimates, and the two question
        /// document paths are also rewritten.
        /// </summary>
        public Response<IList<EstimateResponse>> GetCustomerEstimates(string userId)
        {
            var result = new Response<IList<EstimateResponse>>() { Data = null, StatusCode = HttpStatusCode.NotFound };
            using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
            {
                IList<EstimateResponse> list = new List<EstimateResponse>();
                // UserId is passed as the Dapper parameter @UserId instead of being concatenated,
                // since it is a string. Here too the INNER JOIN drops estimates with no matching
                // category group.
                var sql = "SELECT est.*, ctg.Name AS CategoryGroupName, ctg.Logo AS CategoryGroupRelativeUrl FROM Estimates est INNER JOIN CategoryGroups ctg ON est.CategoryGroupId = ctg.Id WHERE est.UserId=@UserId ORDER BY est.CreatedOn DESC";
                list = unitOfWork.GetCustomList<EstimateResponse>(new CommandDefinition(sql, new { UserId = userId }, flags: CommandFlags.NoCache)).ToList();
                foreach (var item in list)
                {
                    // The same prefixing is applied to both question documents. A missing document
                    // or logo stays null.
                    item.CategoryGroupRelativeUrl = item.CategoryGroupRelativeUrl == null ? null : "/wwwroot/" + item.CategoryGroupRelativeUrl.Replace('\\', '/');
                    item.Question1Document = item.Question1Document == null ? null : "/wwwroot/" + item.Question1Document.Replace('\\', '/');
                    item.Question2Document = item.Question2Document == null ? null : "/wwwroot/" + item.Question2Document.Replace('\\', '/');
                }
                result.Data = list;
                result.StatusCode = HttpStatusCode.OK;
            }
            return result;
        }

        /// <summary>
        /// Sets an estimate's status by name. The method reports OK with Data true even when no
        /// estimate has the given Id.
        /// </summary>
        public Response<bool> UpdateEstimateStatus(long estimateId, string estimateStatus)
        {
            var result = new Response<bool>() { Data = false, StatusCode = HttpStatusCode.NotFound };
            using (IUnitOfWork unitOfWork = new UnitOfWork(_connection))
            {
                Estimates estimate = null;
                var sql = "SELECT * FROM Estimates WHERE Id=" + estimateId.ToString();
                // The parse below only runs when a row was found, so an unknown Id paired with an
                // unknown status name returns OK instead of throwing.
                estimate = unitOfWork.EstimatesRepository.Get(new CommandDefinition(sql, flags: CommandFlags.NoCache));
                if (estimate is not null)
                {
                    // Enum.Parse is case-sensitive by default and throws on names it cannot match.
                    // A numeric string such as "1" is also accepted.
                    EstimateStatus estimateStatusEnum = (EstimateStatus)Enum.Parse(typeof(EstimateStatus), estimateStatus);

                    // Writing back ToString() turns numeric input into the member's name when one
                    // is defined, so the column normally holds names rather than numbers.
                    estimate.EstimateStatus = estimateStatusEnum.ToString();
                    estimate.ModifiedBy = "SYSTEM";
                    estimate.ModifiedOn = DateTime.Now;
                    unitOfWork.EstimatesRepository.Update(estimate);
                }
                // These are set outside the null check, so success is reported whether or not an
                // estimate was updated.
                result.Data = true;
                result.StatusCode = HttpStatusCode.OK;
            }
            return result;
        }
    }
}
