/*
 * Adds physician and patient names to Appointments; GetAppointments returns lists of it.
 */
using CYRAREL.ADV.Infrastructure.Models.Database;

namespace CYRAREL.ADV.Infrastructure.Models.Custom.Responses
{
    public class AppointmentResponse : Appointments
    {
        public string? PhysicianName { get; set; }
        public string? PatientName { get; set; }
    }
}
