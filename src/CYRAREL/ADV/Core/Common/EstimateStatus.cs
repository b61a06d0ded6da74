/*
 * Estimate states, numbered Pending 0, Approved 1, Rejected 2.
 */
namespace CYRAREL.ADV.Core.Common
{
    public enum EstimateStatus
    {
        Pending,
        Approved,
        Rejected
    }
}
