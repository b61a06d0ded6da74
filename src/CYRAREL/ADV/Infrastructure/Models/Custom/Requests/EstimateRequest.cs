/*
 * Input to ISiteService.Estimates: a chosen plan and options for a category group, eight question
 * answers with two attached documents, and the job address.
 */
namespace CYRAREL.ADV.Infrastructure.Models.Custom.Requests
{
    public class EstimateRequest
    {
        /// <summary>
        /// UserId is a string, like the userId that GetCustomerEstimates takes.
        /// </summary>
        public string? UserId { get; set; }
        public long CategoryGroupId { get; set; }
        public string? PlanName { get; set; }
        public decimal PlanPrice { get; set; }
        public string? SelectedOptions { get; set; }
        public string? Question1 { get; set; }
        public string? Question2 { get; set; }
        public string? Question3 { get; set; }
        public string? Question4 { get; set; }
        public string? Question5 { get; set; }
        public string? Question6 { get; set; }
        public string? Question7 { get; set; }
        public string? Question8 { get; set; }
        public string? Question1Document { get; set; }
        public string? Question2Document { get; set; }
        public string? StreetAddress { get; set; }
        public string? Landmark { get; set; }
        public string? City { get; set; }
        public string? State { get; set; }
        public string? Country { get; set; }
        public string? PostalCode { get; set; }
        /// <summary>
        /// EstimateStatus is text here; UpdateEstimateStatus also takes a string.
        /// </summary>
        public string? EstimateStatus { get; set; }
    }
}
