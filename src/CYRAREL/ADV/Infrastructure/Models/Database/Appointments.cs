/*
 * Maps a stored appointment that links a patient id to a physician id at a set time, with a status
 * string, instructions and who created and last changed the row and when.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Database
{
    public class Appointments
    {
        public long Id { get; set; }
        public long PatientId { get; set; }
        public long PhysicianId { get; set; }
        public string? Status { get; set; }
        public DateTime AppointmentAt { get; set; }
        public string? Instructions { get; set; }
        public string? CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
        public string? ModifiedBy { get; set; }
        public DateTime ModifiedOn { get; set; }
    }
}
