/*
 * One menu's view, new, update and delete rights for a role; RoleId is an int, as
 * GetRolePermissions takes.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Requests
{
    public class RolePermissionRequest
    {
        public int RoleId { get; set; }
        public long MenuId { get; set; }
        public bool AllowView { get; set; }
        public bool AllowNew { get; set; }
        public bool AllowUpdate { get; set; }
        public bool AllowDelete { get; set; }
    }
}
