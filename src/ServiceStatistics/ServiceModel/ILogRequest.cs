/*
 * Requires each log request to carry Hwid and InstallId strings, both settable.
 */
namespace ServiceStatistics.ServiceModel
{
    public interface ILogRequest
    {
        string Hwid { get; set; }
        string InstallId { get; set; }
    }
}
