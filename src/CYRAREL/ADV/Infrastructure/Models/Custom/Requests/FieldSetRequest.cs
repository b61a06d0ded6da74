/*
 * Input to PostFieldSet: a named, ordered field set with its field definitions.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Requests
{
    public class FieldSetRequest
    {
        public long Id { get; set; }
        public string? Name { get; set; }
        public bool Status { get; set; }
        public int SortOrder { get; set; }
        public List<FieldRequest>? Fields { get; set; }
    }
}
