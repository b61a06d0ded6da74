/*
 * Back-office contract for contacts, libraries, menus, appointments, blog posts, customers and
 * estimates. Create and update share one method per kind, and every result comes wrapped in a
 * Response.
 */
using CYRAREL.ADV.Core.Common;
using CYRAREL.ADV.Infrastructure.Models.Custom.Requests;
using CYRAREL.ADV.Infrastructure.Models.Custom.Responses;
using CYRAREL.ADV.Infrastructure.Models.Database;

namespace CYRAREL.ADV.Infrastructure.Interfaces.Business
{
    public interface ICoreService
    {
        Response<long> CreateOrUpdateContact(ContactRequest request);
        Response<bool> CreateOrUpdateLibrary(LibraryRequest request);
        Response<IList<Contacts>> GetContacts(long entityId);
        Response<IList<LibraryResponse>> GetLibraries(LibraryTypes libraryType);
        /// <summary>
        /// The second overload adds a parent id to the library type.
        /// </summary>
        Response<IList<LibraryResponse>> GetLibraries(LibraryTypes libraryType, long parentId);
        Response<IList<Menus>> GetMenus();
        Response<bool> CreateOrUpdateAppointment(AppointmentRequest request);
        Response<IList<AppointmentResponse>> GetAppointments(DateTime dtFrom, DateTime dtTo);
        /// <summary>
        /// Appointments can be listed either by a time range or by a patient and physician pair.
        /// </summary>
        Response<IList<AppointmentResponse>> GetAppointments(long patientId, long physicianId);
        Response<bool> DeleteLibrary(long id);
        Response<bool> DeleteContact(long id);
        Response<bool> CreateOrUpdateBlogPost(BlogPostRequest request);
        Response<IList<BlogPostResponse>> GetBlogPosts(string webRootPath);
        Response<IList<Customers>> GetCustomers();
        Response<IList<EstimateResponse>> GetEstimates();
        Response<IList<EstimateResponse>> GetCustomerEstimates(string userId);
        /// <summary>
        /// The new status arrives as a string, not as an EstimateStatus value.
        /// </summary>
        Response<bool> UpdateEstimateStatus(long estimateId, string estimateStatus);
    }
}
