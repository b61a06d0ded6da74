/*
 * Maps a named menu with a status flag; RolePermissions rows point at it through MenuId.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Database
{
    public class Menus
    {
        public long Id { get; set; }
        public string? Name { get; set; }
        public bool Status { get; set; }
    }
}
