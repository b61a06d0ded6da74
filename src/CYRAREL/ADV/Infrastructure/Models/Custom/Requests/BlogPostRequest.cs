/*
 * Input to CreateOrUpdateBlogPost, holding the post's content, author, tags and ordering, plus two
 * flags, Status and IsPublished. CategoryGroupId links the post to a category group, and PostDate
 * is DateTime.MinValue when unset.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Requests
{
    public class BlogPostRequest
    {
        public long Id { get; set; }
        public long CategoryGroupId { get; set; }
        public string? Title { get; set; }
        public bool Status { get; set; }
        public string? Author { get; set; }
        public bool IsPublished { get; set; }
        public string? ContentDetail { get; set; }
        public string? Link { get; set; }
        public string? Tags { get; set; }
        public int SortOrder { get; set; }
        public string? BackgroundImage { get; set; }
        public DateTime PostDate { get; set; }
    }
}
