/*
 * Input to CreateOrUpdateAppointment; Status is text rather than an AppointmentStatuses value.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Requests
{
    public class AppointmentRequest
    {
        public long Id { get; set; }
        public long PatientId { get; set; }
        public long PhysicianId { get; set; }
        public string? Status { get; set; }
        public DateTime AppointmentTime { get; set; }
        public string? Instructions { get; set; }
    }
}
