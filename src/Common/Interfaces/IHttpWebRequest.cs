/*
 * Declares a web request with a settable method whose GetResponse returns an IHttpWebResponse
 * wrapper.
 */
namespace Common.Interfaces
{
	public interface IHttpWebRequest
	{
		string Method { get; set; }
		IHttpWebResponse GetResponse();
	}
}
