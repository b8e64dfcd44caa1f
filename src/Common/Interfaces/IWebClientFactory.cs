/*
 * Declares a factory method that returns an IWebClient wrapper.
 */
namespace Common.Interfaces
{
	public interface IWebClientFactory
	{
		IWebClient CreateWebClient();
	}
}
