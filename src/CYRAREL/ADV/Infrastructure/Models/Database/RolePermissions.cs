/*
 * Grants one role view, new, update and delete rights on one menu, with a status flag and audit
 * fields; the tests expect a role's rows to be replaced as a whole.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Database
{
    public class RolePermissions
    {
        public long Id { get; set; }
        public int RoleId { get; set; }
        public long MenuId { get; set; }
        public bool Status { get; set; }
        public bool AllowView { get; set; }
        public bool AllowNew { get; set; }
        public bool AllowUpdate { get; set; }
        public bool AllowDelete { get; set; }
        public string? CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
        public string? ModifiedBy { get; set; }
        public DateTime ModifiedOn { get; set; }
    }
}
