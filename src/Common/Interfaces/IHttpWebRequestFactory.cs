/*
 * Declares a factory method that builds an IHttpWebRequest from a request URI string.
 */
namespace Common.Interfaces
{
	public interface IHttpWebRequestFactory
	{
		IHttpWebRequest WebRequestCreate(string requestUriString);
	}
}
