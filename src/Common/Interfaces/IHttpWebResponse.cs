/*
 * Declares a disposable wrapper around a WebResponse that exposes its headers and response stream.
 */
using System;
using System.IO;
using System.Net;

namespace Common.Interfaces
{
	public interface IHttpWebResponse : IDisposableObjectWrap<WebResponse>, IDisposable
	{
		WebHeaderCollection Headers { get; }
		Stream GetResponseStream();
	}
}
