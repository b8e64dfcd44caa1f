/*
 * Declares a disposable WebClient wrapper that downloads an address either to a byte array or to a
 * named file.
 */
using System;
using System.Net;

namespace Common.Interfaces
{
	public interface IWebClient : IDisposableObjectWrap<WebClient>, IDisposable
	{
		byte[] DownloadData(string address);
		void DownloadFile(string address, string fileName);
	}
}
