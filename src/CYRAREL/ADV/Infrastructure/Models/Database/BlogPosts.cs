/*
 * Maps a stored blog post: its group id, title, author, content, link, tags string, order,
 * background image and post date, plus who created and changed it and when. Status and IsPublished
 * are two separate flags.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Database
{
    public class BlogPosts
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
        public string? CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
        public string? ModifiedBy { get; set; }
        public DateTime ModifiedOn { get; set; }
    }
}
