/*
 * Library kinds; ICoreService.GetLibraries takes one to choose a list.
 */
namespace CYRAREL.ADV.Core.Common
{
    public enum LibraryTypes
    {
        Clinic,
        Site
    }
}
