/*
 * Declares paging fields with a nullable Offset, an import strategy enum and a single-value result
 * status.
 */
namespace Playstore.ServiceModel.Types
{
    public interface ILimitedRequest
    {
        int Limit { get; set; }
        int? Offset { get; set; }
    }

    public enum ImportStrategy
    {
        AddAndUpdate,
        AddOnly,
        UpdateOnly
    }

    public enum ResultStatus
    {
        Success
    }
}
