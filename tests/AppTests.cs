/*
 * Runs the whole app on the stubs. Each test calls the program's entry point with a type, then
 * takes the first window's controller and that controller's input screen. It fires exported
 * actions by selector and reads private outlets by reflection.
 */
namespace Intergrowthosx
{
	using System;
	using System.IO;
	using System.Linq;
	using System.Reflection;

	using AppKit;
	using Foundation;
	using OxyPlot.Series;
	using OxyPlot.Xamarin.Mac;
	using Xunit;

	public class AppTests
	{
		MainWindowController main;
		MeasuresInputViewController screen;

		void Start (string type)
		{
			typeof (AppDelegate).Assembly.EntryPoint.Invoke (null, new object[] { new[] { type } });
			// Init makes a new shared application on each run, so Windows[0] is this run's main
			// window.
			this.main = (MainWindowController)NSApplication.SharedApplication.Windows [0].WindowController;
			this.screen = this.main.measuresInputViewController;
		}

		static T Outlet<T> (object owner, string name) => (T)owner.GetType ().GetProperty (name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue (owner);

		static void Send (NSObject target, string selector) => target.PerformSelector (new Selector (selector), null, 0);

		MeasureCell Cell (int row) => (MeasureCell)this.screen.ViewForTableColumn (Outlet<NSTableView> (this.screen, "tableView"), new NSTableColumn ("MeasureCell"), row);

		void Edit (int row, double week, string field, double value)
		{
			var cell = this.Cell (row);
			Outlet<NSTextField> (cell, "weekTextField").DoubleValue = week;
			Outlet<NSTextField> (cell, field).DoubleValue = value;
			Send (cell, "measureChanged:");
		}

		LineSeries[] Compare ()
		{
			Send (this.screen, "compareToStandardsButtonPressed:");
			return Outlet<PlotView> (this.main, "plotView").Model?.Series.Cast<LineSeries> ().ToArray ();
		}

		[Fact]
		public void FetalRowsAreAddedListedEditedComparedExportedAndRemoved ()
		{
			this.Start ("FETAL");
			Assert.True (Outlet<NSSegmentedControl> (this.screen, "sexSegmentedControl").Hidden);
			Assert.Null (this.Compare ());
			Send (this.screen, "addMeasurmentsSetButtonPressed:");
			Send (this.screen, "addMeasurmentsSetButtonPressed:");
			Assert.Equal ("Data 2", this.Cell (1).TextField.StringValue);
			Assert.Equal ("14", Outlet<NSTextField> (this.Cell (1), "weekTextField").StringValue);
			// Week 45 is clamped to the fetal maximum, which the 280 days below show to be week
			// 40.
			this.Edit (0, 45, "headCircumferenceTextField", 320);
			this.Edit (1, 20, "femurLengthTextField", 30);
			Assert.Equal (new[] { 280, 140 }, this.screen.measurements.Select (r => r.GestationalAge));
			var series = this.Compare ();
			Assert.Equal (new[] { "Head circumference", "Femur length" }, series.Select (s => s.Title));
			// These come from head circumference 320 mm at 40 weeks and femur length 30 mm at 20
			// weeks, run through the fetal formulas.
			Assert.Equal (new[] { -1.08, -0.73 }, series.Select (s => Math.Round (s.Points.Single ().Y, 2)));
			var home = Directory.CreateTempSubdirectory ().FullName;
			// Export uses the user profile folder, which .NET takes from HOME on macOS and Linux,
			// so the file lands in the temp folder.
			Environment.SetEnvironmentVariable ("HOME", home);
			Send (this.screen, "exportButtonPressed:");
			Assert.Contains ("Femur length", File.ReadAllText (Path.Combine (home, "measurements.svg")));
			Send (this.Cell (0), "removeButtonPressed:");
			Assert.Equal (140, this.screen.measurements.Single ().GestationalAge);
			// A window with no controller now comes first; the test only requires that comparing
			// and exporting still finish without throwing.
			NSApplication.SharedApplication.Windows.Insert (0, new NSWindow (IntPtr.Zero));
			Send (this.screen, "compareToStandardsButtonPressed:");
			Send (this.screen, "exportButtonPressed:");
		}

		[Fact]
		public void InfantRowsTakeTheSelectedSex ()
		{
			this.Start ("INFANT");
			Outlet<NSSegmentedControl> (this.screen, "sexSegmentedControl").SelectedSegment = 1;
			Send (this.screen, "addMeasurmentsSetButtonPressed:");
			Assert.Equal ("Female", this.screen.measurements [0].Sex);
			// A new infant row starts at 189 days, that is 27 weeks and 0 days.
			Assert.Equal (189, this.screen.measurements [0].GestationalAge);
			this.Edit (0, 40, "weightTextField", 3.0);
			// The English male label sets m = 1 in ZScores for the weight score checked below.
			this.screen.measurements [0].Sex = "Male";
			Assert.Equal (-0.96, Math.Round (this.Compare ().Single ().Points.Single ().Y, 2));
		}

		[Fact]
		public void LanguageMenuRelabelsTheScreen ()
		{
			this.Start ("FETAL");
			var languages = NSApplication.SharedApplication.MainMenu.Items [0].Submenu;
			languages.PerformActionForItem (1);
			var title = Outlet<NSButton> (this.screen, "buttonExport").Title;
			// English is restored before the assert, so a failed check cannot leave the static
			// language in Spanish for later tests.
			languages.PerformActionForItem (0);
			Assert.Equal ("Exportar", title);
		}
	}
}
