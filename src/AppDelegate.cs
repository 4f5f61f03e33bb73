/*
 * Runs once the app has launched: it puts a Language submenu under a new main menu, then creates
 * the main window controller and shows its window. APPLICATION_TYPE is shared static state that is
 * read whenever a plot is built.
 */
namespace Intergrowthosx
{
	using AppKit;
	using Foundation;

	using Intergrowth_21.Common.PCL;

	[Register ("AppDelegate")]
	public class AppDelegate : NSApplicationDelegate
	{
		public static ApplicationType APPLICATION_TYPE = ApplicationType.FETAL;

		MainWindowController mainWindowController;

		public override void DidFinishLaunching (NSNotification notification)
		{
			// Each item of the Language menu sets its language and tells the screens to relabel
			var languageMenu = new NSMenu ("Language");
			foreach (var language in LanguageHelper.Languages) {
				// Each lambda captures its own loop variable, so every item sets the language it
				// was made for.
				languageMenu.AddItem (new NSMenuItem (language, (sender, e) => {
					LanguageHelper.CurrentLanguage = language;
					NSNotificationCenter.DefaultCenter.PostNotificationName ("com.velrevel.dorlezo.Intergrowth-osx.languageChanged", null);
				}));
			}

			NSApplication.SharedApplication.MainMenu = new NSMenu ("Main");
			NSApplication.SharedApplication.MainMenu.AddItem (new NSMenuItem ("Language", null) { Submenu = languageMenu });

			this.mainWindowController = new MainWindowController ();
			this.mainWindowController.Window.MakeKeyAndOrderFront (this);
		}
	}
}
