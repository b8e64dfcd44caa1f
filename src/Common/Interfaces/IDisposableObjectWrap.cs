/*
 * Declares a disposable wrapper that exposes the IDisposable object it wraps.
 */
using System;

namespace Common.Interfaces
{
	public interface IDisposableObjectWrap<T> : IDisposable where T : IDisposable
	{
		T WrappedObject { get; }
	}
}
