/*
 * Extends Estimates with the name and relative URL of the estimate's category group.
 */
using CYRAREL.ADV.Infrastructure.Models.Database;

namespace CYRAREL.ADV.Infrastructure.Models.Custom.Responses
{
    public class EstimateResponse : Estimates
    {
        public string? CategoryGroupName { get; set; }
        public string? CategoryGroupRelativeUrl { get; set; }
    }
}
