/*
 * Registered with the Objective-C runtime as MeasuresInputView; adds nothing to NSView.
 */
namespace Intergrowthosx
{
	using System;

	using AppKit;
	using Foundation;

	[Register ("MeasuresInputView")]
	public class MeasuresInputView : NSView
	{
		public MeasuresInputView (IntPtr handle) : base (handle)
		{
		}
	}
}
