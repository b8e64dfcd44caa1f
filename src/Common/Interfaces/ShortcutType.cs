/*
 * Lists shortcut kinds, numbered 0 to 2; Communicator is the default type that UpdateShortcut
 * takes.
 */
namespace Common.Interfaces
{
	public enum ShortcutType
	{
		Communicator = 0,
		Url = 1,
		Playstore = 2,
	}
}
