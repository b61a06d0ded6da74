/*
 * Maps a named role with a status flag and audit fields; the tests expect a second role with an
 * existing name to be refused.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Database
{
    public class Roles
    {
        public long Id { get; set; }
        public string? Name { get; set; }
        public bool Status { get; set; }
        public string? CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
        public string? ModifiedBy { get; set; }
        public DateTime ModifiedOn { get; set; }
    }
}
