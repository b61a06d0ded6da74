/*
 * Appointment states, numbered Scheduled 0, Completed 1, Cancelled 2.
 */
namespace CYRAREL.ADV.Core.Common
{
    public enum AppointmentStatuses
    {
        Scheduled,
        Completed,
        Cancelled
    }
}
