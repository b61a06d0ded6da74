/*
 * Input to PostCategory. The example sets only Name and SortOrder, so Status arrives false and
 * Parent and CLevel arrive as 0.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Requests
{
    public class CategoryRequest
    {
        public long Id { get; set; }
        public string? Name { get; set; }
        public bool Status { get; set; }
        public string? Description { get; set; }
        public string? Icons { get; set; }
        public int CLevel { get; set; }
        public string? Logo { get; set; }
        public long Parent { get; set; }
        public int SortOrder { get; set; }
        public bool IsHot { get; set; }
        public bool IsNew { get; set; }
        public bool IsPopular { get; set; }
        public string? Url { get; set; }
    }
}
