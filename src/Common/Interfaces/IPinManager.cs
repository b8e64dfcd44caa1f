/*
 * Declares taskbar pinning by name: test whether a name is pinned, pin or unpin one name or a
 * whole list, and read the taskbar path.
 */
using System.Collections.Generic;

namespace Common.Interfaces
{
	public interface IPinManager
	{
		string TaskbarPath { get; }
		bool IsPinned(string name);
		void PinAllToTaskbar(List<string> names);
		void PinToTaskbar(string name);
		void UnpinAllFromTaskbar(List<string> names);
		void UnpinFromTaskbar(string name);
	}
}
