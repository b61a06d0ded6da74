/*
 * Exercises CoreService against a new database for each test. Records are built through the same
 * services the application uses, and the tests then check what the listing, update and delete
 * calls return. Two helpers create contacts and libraries and return their ids, so tests can link
 * rows by id without knowing how ids are assigned. Some tests insert rows with raw SQL on the
 * shared connection, or read rows back with Dapper to check stored columns directly. The Site and
 * Catalogue services from the base class supply the customers, category groups and estimates that
 * Core then lists.
 */
using System.Net;
using Dapper;
using CYRAREL.ADV.Core.Common;
using CYRAREL.ADV.Infrastructure.Models.Custom.Requests;
using CYRAREL.ADV.Infrastructure.Models.Database;
using Microsoft.Data.Sqlite;
using Xunit;

namespace CYRAREL.ADV.Tests
{
    public class CoreServiceTests : ServiceHost
    {
        /// <summary>
        /// Builds a unique email from the name and leaves Id unset, so the call creates a new
        /// contact and its Data is the new id.
        /// </summary>
        private long Contact(string name, long entityId)
        {
            return Core.CreateOrUpdateContact(new ContactRequest { Name = name, EntityId = entityId, Email = name + "@clinic.test" }).Data;
        }

        private long Library(string name, LibraryTypes type, long? parentId = null)
        {
            // The create result is ignored. The id is found by listing every library of that type
            // and matching the name, so names must be unique within a type in each test or Single
            // throws.
            Core.CreateOrUpdateLibrary(new LibraryRequest { Library = type.ToString(), Name = name, ParentId1 = parentId });
            return Core.GetLibraries(type).Data!.Single(l => l.Name == name).Id;
        }

        [Fact]
        public void ContactsAreCreatedUpdatedListedByEntityAndDeleted()
        {
            long ann = Contact("Ann", 1);
            long bob = Contact("Bob", 1);
            Contact("Cid", 2);
            // Saving again with the existing Id updates that row. The expected response echoes the
            // same id rather than a new one, and the city set here is read back below.
            var update = Core.CreateOrUpdateContact(new ContactRequest { Id = bob, Name = "Robert", EntityId = 1, Status = true, City = "Leeds" });

            var deleted = Core.DeleteContact(ann);

            Assert.Equal((HttpStatusCode.OK, bob), (update.StatusCode, update.Data));
            Assert.Equal((HttpStatusCode.OK, true), (deleted.StatusCode, deleted.Data));
            // After the delete, only the updated contact remains under entity 1. The entity 2
            // contact is listed on its own, which shows the list is filtered by entity.
            var contact = Assert.Single(Core.GetContacts(1).Data!);
            Assert.Equal((bob, "Robert", "Leeds"), (contact.Id, contact.Name, contact.City));
            Assert.Equal("Cid", Assert.Single(Core.GetContacts(2).Data!).Name);
            // Id 0 and an already deleted id both give NotFound with false. Each call is made
            // twice only to read both fields of the result.
            Assert.Equal((HttpStatusCode.NotFound, false), (Core.DeleteContact(0).StatusCode, Core.DeleteContact(0).Data));
            Assert.Equal((HttpStatusCode.NotFound, false), (Core.DeleteContact(ann).StatusCode, Core.DeleteContact(ann).Data));
        }

        [Fact]
        public void LibrariesOfAKindComeWithParentNamesAndChildren()
        {
            // Builds a tree with one root, two children under it and a grandchild under the first
            // child, plus one library of another type to show that listings are filtered by type.
            long north = Library("North", LibraryTypes.Clinic);
            long leeds = Library("Leeds", LibraryTypes.Clinic, north);
            long york = Library("York", LibraryTypes.Clinic, north);
            Library("Otley", LibraryTypes.Clinic, leeds);
            Library("Home page", LibraryTypes.Site);

            var clinics = Core.GetLibraries(LibraryTypes.Clinic).Data!;
            // The second argument is a parent id, so only direct children of the root are expected
            // and the grandchild must not appear.
            var children = Core.GetLibraries(LibraryTypes.Clinic, north).Data!;
            var deleted = Core.DeleteLibrary(york);

            Assert.Equal(4, clinics.Count);
            // Parent1 carries the parent's name resolved from ParentId1, and it is null for a
            // root.
            Assert.Equal("North", clinics.Single(l => l.Id == leeds).Parent1);
            Assert.Null(clinics.Single(l => l.Id == north).Parent1);
            Assert.Equal(new[] { "Leeds", "York" }, children.Select(l => l.Name).OrderBy(n => n));
            Assert.True(deleted.Data);
            // After one child is deleted, the root's child list holds only the other.
            Assert.Equal("Leeds", Assert.Single(Core.GetLibraries(LibraryTypes.Clinic, north).Data!).Name);
            Assert.Equal("Home page", Assert.Single(Core.GetLibraries(LibraryTypes.Site).Data!).Name);
            // A kind string that names no LibraryTypes member is rejected with an
            // ArgumentException or a subtype of it.
            Assert.ThrowsAny<ArgumentException>(() => Core.CreateOrUpdateLibrary(new LibraryRequest { Library = "Hospital", Name = "X" }));
        }

        [Fact]
        public void OnlyActiveMenusAreListed()
        {
            // Rows are inserted directly on the shared connection. The row with Status 0 must be
            // left out of the list.
            new SqliteCommand("INSERT INTO Menus (Name, Status) VALUES ('Roles', 1), ('Old', 0), ('Users', 1)", Connection).ExecuteNonQuery();

            var menus = Core.GetMenus();

            Assert.Equal(HttpStatusCode.OK, menus.StatusCode);
            // The listing order is not relied on, so names are sorted before comparing.
            Assert.Equal(new[] { "Roles", "Users" }, menus.Data!.Select(m => m.Name).OrderBy(n => n));
        }

        [Fact]
        public void AppointmentsAreListedByDaysAndByPatientOrPhysician()
        {
            // The physician sits in entity 1 and both patients in entity 2. The third appointment
            // names physician id 99, which matches no contact.
            long doctor = Contact("Dr Who", 1);
            long ann = Contact("Ann", 2);
            long bob = Contact("Bob", 2);
            Core.CreateOrUpdateAppointment(new AppointmentRequest { PatientId = ann, PhysicianId = doctor, Status = "Scheduled", AppointmentTime = new DateTime(2026, 3, 1, 9, 0, 0) });
            Core.CreateOrUpdateAppointment(new AppointmentRequest { PatientId = bob, PhysicianId = doctor, Status = "Completed", AppointmentTime = new DateTime(2026, 3, 2, 23, 30, 0) });
            Core.CreateOrUpdateAppointment(new AppointmentRequest { PatientId = ann, PhysicianId = 99, Status = "Cancelled", AppointmentTime = new DateTime(2026, 3, 3, 8, 0, 0) });

            // The window runs from the first day's evening to the next morning. Yet both the 9:00
            // appointment on the first day and the 23:30 one on the second are returned, while the
            // third day's is not. So the range is matched by whole calendar days, not exact times.
            var inRange = Core.GetAppointments(new DateTime(2026, 3, 1, 18, 0, 0), new DateTime(2026, 3, 2, 8, 0, 0)).Data!;
            // Both of the patient's appointments come back, including the one with the unknown
            // physician, so a physician mismatch does not drop a row whose patient matches.
            var annOnes = Core.GetAppointments(ann, doctor).Data!;
            // A zero patient id leaves only the physician filter, which returns both patients seen
            // by the doctor.
            var doctorOnes = Core.GetAppointments(0, doctor).Data!;

            Assert.Equal(new[] { ("Ann", "Dr Who"), ("Bob", "Dr Who") }, inRange.OrderBy(a => a.AppointmentAt).Select(a => (a.PatientName, a.PhysicianName)));
            Assert.Equal(new[] { "Cancelled", "Scheduled" }, annOnes.Select(a => a.Status).OrderBy(s => s));
            // The physician name is null when no contact matches, so unmatched rows are kept
            // rather than dropped by the name lookup.
            Assert.Null(annOnes.Single(a => a.Status == "Cancelled").PhysicianName);
            Assert.Equal(new[] { ann, bob }, doctorOnes.Select(a => a.PatientId).OrderBy(id => id));
            // A status outside the accepted set throws exactly ArgumentException.
            Assert.Throws<ArgumentException>(() => Core.CreateOrUpdateAppointment(new AppointmentRequest { PatientId = ann, Status = "Late" }));
            var created = doctorOnes.Single(a => a.PatientId == bob);
            // Saving with the listed Id and the listed time updates that row in place.
            Core.CreateOrUpdateAppointment(new AppointmentRequest { Id = created.Id, PatientId = bob, PhysicianId = doctor, Status = "Scheduled", AppointmentTime = created.AppointmentAt });
            var updated = Assert.Single(Core.GetAppointments(bob, 0).Data!);
            // The update keeps the original creation time and creator and sets the modifier, so an
            // update must not overwrite the creation columns.
            Assert.Equal(("Scheduled", "TODO", created.CreatedOn, "SYSTEM"), (updated.Status, updated.CreatedBy, updated.CreatedOn, updated.ModifiedBy));
        }

        [Fact]
        public void BlogPostsAreListedBySortOrderWithTagsAndImageUrl()
        {
            // The higher sort order is created first, so the listing order cannot come from
            // insertion order.
            Core.CreateOrUpdateBlogPost(new BlogPostRequest { Title = "Second", SortOrder = 2, Tags = "news", BackgroundImage = "uploads/b.png" });
            Core.CreateOrUpdateBlogPost(new BlogPostRequest { Title = "First", SortOrder = 1, Tags = "tips|kitchens", BackgroundImage = "uploads/a.jpg", IsPublished = true });

            var posts = Core.GetBlogPosts("/unused").Data!;

            Assert.Equal(new[] { "First", "Second" }, posts.Select(p => p.Title));
            // Tags are stored as one pipe-separated string and split into a list, keeping their
            // order.
            Assert.Equal(new[] { "tips", "kitchens" }, posts[0].TagsList);
            // Only the file name of the stored image path is kept, placed under a fixed folder, so
            // the uploads prefix is dropped.
            Assert.Equal("/wwwroot/CATEGORY_IMAGES/a.jpg", posts[0].BackgroundImageRelativeUrl);
            // Status is true although the request never set it.
            Assert.True(posts[0].IsPublished && posts[0].Status);
            // Dapper reads the stored row to get its id and creation columns for the update and
            // comparison below.
            var second = Connection.QuerySingle<BlogPosts>("SELECT * FROM BlogPosts WHERE Title = 'Second'");
            Core.CreateOrUpdateBlogPost(new BlogPostRequest { Id = second.Id, Title = "Second", SortOrder = 2, Status = true });
            // Saving again without Tags leaves the tag list null, so an update writes every field
            // rather than merging. Index 1 is the second post by sort order.
            Assert.Null(Core.GetBlogPosts("/unused").Data![1].TagsList);
            var updated = Connection.QuerySingle<BlogPosts>("SELECT * FROM BlogPosts WHERE Title = 'Second'");
            Assert.Equal(("TODO", second.CreatedOn, "SYSTEM"), (updated.CreatedBy, updated.CreatedOn, updated.ModifiedBy));
        }

        [Fact]
        public void CustomersAreListedNewestFirst()
        {
            // Customers are signed up in this order, and the listing must return them in reverse.
            foreach (var email in new[] { "a@site.test", "b@site.test", "c@site.test" })
            {
                Site.SignUp(new CustomerSignupRequest { EmailAddress = email, FirstName = email[..1], Password = "pw" });
            }

            var customers = Core.GetCustomers();

            Assert.Equal(new[] { "c@site.test", "b@site.test", "a@site.test" }, customers.Data!.Select(c => c.EmailAddress));
        }

        [Fact]
        public void EstimatesAreListedWithTheirGroupAndTheirStatusIsUpdated()
        {
            // The logo uses a backslash, which the listings turn into a forward-slash URL under
            // the web root.
            long group = Catalogue.PostCategoryGroup(new CategoryGroupRequest { Name = "Kitchens", Logo = @"groups\kitchen.png", Categories = new() }).Data;
            foreach (var (user, price) in new[] { ("ann@site.test", 3500.75m), ("bob@site.test", 250m) })
            {
                // One document path uses a backslash and one a forward slash, so the expected URLs
                // below show that both are normalised.
                Site.Estimates(new EstimateRequest { UserId = user, PlanName = "Basic", PlanPrice = price, CategoryGroupId = group, Question1Document = @"docs\plan.pdf", Question2Document = "docs/photo.jpg" });
            }

            var all = Core.GetEstimates().Data!;
            var ann = Assert.Single(Core.GetCustomerEstimates("ann@site.test").Data!);
            // Status "1" shows as Approved in the lists below. An estimate that is never updated
            // keeps a null status.
            var update = Core.UpdateEstimateStatus(ann.Id, "1");

            Assert.Equal(new[] { ("ann@site.test", 3500.75m), ("bob@site.test", 250m) }, all.Select(e => (e.UserId!, e.PlanPrice)).OrderBy(e => e.Item1));
            Assert.All(all, e => Assert.Equal(("Kitchens", "/wwwroot/groups/kitchen.png"), (e.CategoryGroupName, e.CategoryGroupRelativeUrl)));
            Assert.Equal(("/wwwroot/docs/plan.pdf", "/wwwroot/docs/photo.jpg", 3500.75m), (ann.Question1Document, ann.Question2Document, ann.PlanPrice));
            Assert.True(update.Data);
            Assert.Equal("Approved", Core.GetCustomerEstimates("ann@site.test").Data![0].EstimateStatus);
            Assert.Null(Core.GetCustomerEstimates("bob@site.test").Data![0].EstimateStatus);
            // A group with no logo and an estimate with no documents must give null URLs, not a
            // bare web-root prefix, from the Core, customer and Site listings alike.
            long bare = Catalogue.PostCategoryGroup(new CategoryGroupRequest { Name = "Baths" }).Data;
            Site.Estimates(new EstimateRequest { UserId = "cy@site.test", PlanName = "Basic", PlanPrice = 1m, CategoryGroupId = bare });
            var cy = Assert.Single(Core.GetCustomerEstimates("cy@site.test").Data!);
            Assert.All(new[] { cy.CategoryGroupRelativeUrl, cy.Question1Document, cy.Question2Document, Core.GetEstimates().Data![0].CategoryGroupRelativeUrl, Site.Estimates("cy@site.test").Data![0].CategoryGroupRelativeUrl }, Assert.Null);
        }
    }
}
