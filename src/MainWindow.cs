/*
 * Registered with the Objective-C runtime as MainWindow; adds nothing to NSWindow.
 */
namespace Intergrowthosx
{
	using System;

	using AppKit;
	using Foundation;

	[Register ("MainWindow")]
	public class MainWindow : NSWindow
	{
		public MainWindow (IntPtr handle) : base (handle)
		{
		}
	}
}
