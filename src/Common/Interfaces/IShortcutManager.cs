/*
 * Declares updating a shortcut from an app id, name, icon path and JSON path, with the type
 * defaulting to Communicator, and looking up a desktop shortcut path by name.
 */
namespace Common.Interfaces
{
	public interface IShortcutManager
	{
		void UpdateShortcut(string appId, string name, string iconPath, string jsonPath, ShortcutType shortcutType = ShortcutType.Communicator, bool updateUninstallData = false);
		string GetDektopShortcutPath(string name);
	}
}
