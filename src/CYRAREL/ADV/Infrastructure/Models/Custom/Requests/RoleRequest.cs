/*
 * Input to CreateUpdateRole: role name and state.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Requests
{
    public class RoleRequest
    {
        public long Id { get; set; }
        public string? Name { get; set; }
        public bool Status { get; set; }
    }
}
