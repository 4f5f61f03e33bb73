namespace Intergrowthosx
{
	using System;

	using AppKit;

	static class MainClass
	{
		static void Main (string[] args)
		{
			// The first argument, FETAL or INFANT, chooses the application type
			if (args.Length > 0) {
				Enum.TryParse (args [0], out AppDelegate.APPLICATION_TYPE);
			}

			NSApplication.Init ();
			NSApplication.SharedApplication.Delegate = new AppDelegate ();
			NSApplication.Main (args);
		}
	}
}
