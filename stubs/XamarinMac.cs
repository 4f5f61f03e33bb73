// Stand-in for Xamarin.Mac's Foundation and AppKit, and OxyPlot.Xamarin.Mac's PlotView, which run only on macOS:
// the members that the app calls, with no screen, event loop or dialog. A nib loads as the class registered under its name.
namespace Foundation
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;

	public class RegisterAttribute (string name) : Attribute { public string Name = name; }

	public class ExportAttribute (string selector) : Attribute { public string Selector = selector; }

	public class OutletAttribute : Attribute { }

	public class Selector (string name) { public string Name = name; }

	public class NSObject
	{
		public NSObject () { }
		public NSObject (IntPtr handle) { }
		public virtual void AwakeFromNib () { }
		public void Dispose () { }

		/// <summary>
		/// Invokes the exported method at once and ignores afterDelay, unlike Cocoa, which
		/// schedules the call on the run loop after the delay.
		/// </summary>
		public void PerformSelector (Selector selector, NSObject withObject, double afterDelay)
		{
			this.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.First (m => m.GetCustomAttribute<ExportAttribute> ()?.Selector == selector.Name).Invoke (this, new object[] { withObject });
		}
	}

	public class NSCoder : NSObject { }

	public class NSBundle : NSObject { public static NSBundle MainBundle = new NSBundle (); }

	public class NSString (string value) : NSObject
	{
		public static explicit operator NSString (string value) => new NSString (value);
		public override string ToString () => value;
	}

	public class NSNotification : NSObject { }

	public class NSNotificationCenter : NSObject
	{
		public static NSNotificationCenter DefaultCenter = new NSNotificationCenter ();
		List<(string name, Action<NSNotification> action, NSObject token)> observers = new List<(string, Action<NSNotification>, NSObject)> ();

		public NSObject AddObserver (NSString name, Action<NSNotification> action)
		{
			var token = new NSObject ();
			this.observers.Add ((name.ToString (), action, token));
			return token;
		}

		public void RemoveObserver (NSObject token) => this.observers.RemoveAll (o => o.token == token);

		/// <summary>
		/// Observers get a new empty notification without the name or obj, unlike Cocoa, whose
		/// notification carries both.
		/// </summary>
		public void PostNotificationName (string name, NSObject obj)
		{
			foreach (var observer in this.observers.Where (o => o.name == name).ToList ())
				observer.action (new NSNotification ());
		}
	}
}

namespace AppKit
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;
	using Foundation;

	static class Nib
	{
		// Makes the object registered as name, gives each empty outlet of it and of the owner a new object, then wakes both
		internal static NSObject Load (string name, NSObject owner)
		{
			var type = Assembly.GetExecutingAssembly ().GetTypes ().First (t => t.GetCustomAttribute<RegisterAttribute> (false)?.Name == name);
			var loaded = (NSObject)Activator.CreateInstance (type, IntPtr.Zero);
			foreach (var target in new[] { loaded, owner }) {
				foreach (var outlet in target.GetType ().GetProperties (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (outlet.IsDefined (typeof (OutletAttribute)) && outlet.GetValue (target) == null)
						outlet.SetValue (target, Activator.CreateInstance (outlet.PropertyType));
			}
			loaded.AwakeFromNib ();
			owner.AwakeFromNib ();
			return loaded;
		}
	}

	public class NSViewController : NSObject
	{
		string nibName;
		NSView view;
		public NSViewController (IntPtr handle) { }
		public NSViewController (NSCoder coder) { }
		public NSViewController (string nibName, NSBundle bundle) { this.nibName = nibName; }
		public virtual NSView View => this.view ??= (NSView)Nib.Load (this.nibName, this);
	}

	public class NSWindowController : NSObject
	{
		string windowNibName;
		NSWindow window;
		public NSWindowController (string windowNibName) { this.windowNibName = windowNibName; }

		public NSWindow Window {
			get {
				if (this.window == null) {
					this.window = (NSWindow)Nib.Load (this.windowNibName, this);
					this.window.WindowController = this;
					NSApplication.SharedApplication.Windows.Add (this.window);
					this.WindowDidLoad ();
				}
				return this.window;
			}
		}

		public virtual void WindowDidLoad () { }
	}

	public class NSWindow : NSObject
	{
		public NSView ContentView { get; set; }
		public NSWindowController WindowController;
		public NSWindow (IntPtr handle) { }
		/// <summary>
		/// Does nothing in this stub; in AppKit it shows the window and makes it key.
		/// </summary>
		public void MakeKeyAndOrderFront (NSObject sender) { }
	}

	public class NSView : NSObject
	{
		public bool Hidden;
		public NSView () { }
		public NSView (IntPtr handle) { }
	}

	public class NSControl : NSView
	{
		public string StringValue = "";

		public double DoubleValue {
			get { double.TryParse (this.StringValue, out var value); return value; }
			set { this.StringValue = value.ToString (); }
		}
	}

	public class NSTextField : NSControl { }

	public class NSButton : NSControl { public string Title; }

	public class NSSegmentedControl : NSControl
	{
		public nint SelectedSegment;
		Dictionary<nint, string> labels = new Dictionary<nint, string> ();
		public void SetLabel (string label, nint segment) { this.labels [segment] = label; }
	}

	public class NSScrollView : NSView { public bool HasVerticalScroller; }

	public enum NSTableViewSelectionHighlightStyle { None, Regular }

	public class NSTableColumn (string identifier) : NSObject { public string Identifier = identifier; }

	public class NSTableCellView : NSView
	{
		public NSTableCellView (IntPtr handle) { }
		[Outlet]
		public NSTextField TextField { get; set; }
	}

	public class NSTableView : NSControl
	{
		public NSObject WeakDelegate, WeakDataSource;
		public NSTableViewSelectionHighlightStyle SelectionHighlightStyle;
		public NSScrollView EnclosingScrollView = new NSScrollView ();
		/// <summary>
		/// Does nothing in this stub; in AppKit it makes the table ask its data source and delegate
		/// for its rows again.
		/// </summary>
		public void ReloadData () { }
		public NSView MakeView (string identifier, NSObject owner) => (NSView)Nib.Load (identifier, owner);
	}

	public class NSApplication : NSObject
	{
		public static NSApplication SharedApplication;
		public NSApplicationDelegate Delegate;
		public NSMenu MainMenu;
		public List<NSWindow> Windows = new List<NSWindow> ();

		public static void Init () { SharedApplication = new NSApplication (); }

		/// <summary>
		/// Runs DidFinishLaunching once and returns, whereas AppKit's Main runs the event loop and
		/// does not return while the app runs.
		/// </summary>
		public static void Main (string[] args) { SharedApplication.Delegate.DidFinishLaunching (new NSNotification ()); }
	}

	public class NSApplicationDelegate : NSObject { public virtual void DidFinishLaunching (NSNotification notification) { } }

	public class NSMenu : NSObject
	{
		public List<NSMenuItem> Items = new List<NSMenuItem> ();
		public NSMenu (string title) { }
		public void AddItem (NSMenuItem item) { this.Items.Add (item); }
		public void PerformActionForItem (nint index) { this.Items [(int)index].handler (this.Items [(int)index], EventArgs.Empty); }
	}

	public class NSMenuItem : NSObject
	{
		internal EventHandler handler;
		public NSMenu Submenu;
		public NSMenuItem (string title, EventHandler handler) { this.handler = handler; }
	}
}

namespace OxyPlot.Xamarin.Mac
{
	public class PlotView : AppKit.NSView
	{
		public PlotModel Model { get; set; }
	}
}
