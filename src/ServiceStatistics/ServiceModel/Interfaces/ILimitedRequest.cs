/*
 * Same shape as Playstore's ILimitedRequest but a separate type, so implementing one doesn't
 * implement the other.
 */
namespace ServiceStatistics.ServiceModel.Interfaces
{
    public interface ILimitedRequest
    {
        int Limit { get; set; }
        int? Offset { get; set; }
    }
}
