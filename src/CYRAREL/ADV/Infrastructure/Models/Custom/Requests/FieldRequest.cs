/*
 * One field definition inside a FieldSetRequest: label and type, size limits, list values, a
 * validation pattern and display options.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Requests
{
    public class FieldRequest
    {
        public string? Name { get; set; }
        public string? Label { get; set; }
        public string? Type { get; set; }
        public int Length { get; set; }
        public int Width { get; set; }
        public string? ListValues { get; set; }
        public long Parent { get; set; }
        public string? DefaultValue { get; set; }
        public string? Description { get; set; }
        public string? RegEx { get; set; }
        public string? DataSource { get; set; }
        public string? Placeholder { get; set; }
        /// <summary>
        /// The Is* flags all default to false, so a field posted without them has every flag off.
        /// </summary>
        public bool IsReadOnly { get; set; }
        public bool IsRequired { get; set; }
        public bool IsCounter { get; set; }
        public int Max { get; set; }
        public string? Prefix { get; set; }
        public string? Postfix { get; set; }
        public bool IsDecimal { get; set; }
        public int SortOrder { get; set; }
    }
}
