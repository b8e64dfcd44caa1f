/*
 * Lists the launch actions, numbered 0 to 2: open the home page, run an app, or open a category.
 */
namespace Common.Interfaces
{
	public enum LaunchingCommand
	{
		OpenHomePage = 0,
		RunApp = 1,
		OpenCategory = 2,
	}
}
