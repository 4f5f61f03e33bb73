/*
 * Owns the main window: once the window loads, it makes the measures input screen the window's
 * content. It turns measurement rows into a plot of z-scores, which is either shown in the
 * plotView outlet or written out as SVG. Both paths build a fresh model and read the application
 * type at call time.
 */
namespace Intergrowthosx
{
	using System;
	using System.Collections.Generic;
	using System.IO;

	using AppKit;
	using Foundation;
	using OxyPlot;
	using OxyPlot.Axes;
	using OxyPlot.Legends;
	using OxyPlot.Series;
	using OxyPlot.Xamarin.Mac;

	using Intergrowth_21.Common.PCL;
	using Intergrowth_21.Common.PCL.Models;

	public class MainWindowController : NSWindowController
	{
		public MeasuresInputViewController measuresInputViewController;

		public MainWindowController () : base ("MainWindow")
		{
		}

		public override void WindowDidLoad ()
		{
			base.WindowDidLoad ();

			this.measuresInputViewController = new MeasuresInputViewController ();
			this.Window.ContentView = this.measuresInputViewController.View;
		}

		public void CompareToStandards (List<DataRow> measurements)
		{
			// Each call replaces the shown model, so older plots do not pile up.
			this.plotView.Model = this.BuildPlot (measurements);
		}

		public void Export (List<DataRow> measurements)
		{
			// File.Create overwrites any earlier measurements.svg in the home folder.
			using (var stream = File.Create (Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.UserProfile), "measurements.svg"))) {
				new SvgExporter { Width = 800, Height = 500 }.Export (this.BuildPlot (measurements), stream);
			}
		}

		// One line series a measure, of z-scores against age in weeks
		PlotModel BuildPlot (List<DataRow> measurements)
		{
			var model = new PlotModel ();
			model.Legends.Add (new Legend ());
			model.Axes.Add (new LinearAxis { Position = AxisPosition.Bottom, Minimum = MeasuresInputViewController.getWeekMinimum (), Maximum = MeasuresInputViewController.getWeekMaximum () });
			model.Axes.Add (new LinearAxis { Position = AxisPosition.Left, Minimum = -4, Maximum = 4 });

			// A series starts at the first row that has that measure, so legend order follows
			// first appearance; rows lacking a measure add no point to it.
			var series = new Dictionary<string, LineSeries> ();
			foreach (var row in measurements) {
				foreach (var zScore in Standards.ZScores (AppDelegate.APPLICATION_TYPE, row)) {
					if (!series.ContainsKey (zScore.Key)) {
						series [zScore.Key] = new LineSeries { Title = zScore.Key };
						model.Series.Add (series [zScore.Key]);
					}
					series [zScore.Key].Points.Add (new DataPoint (row.GestationalAge / 7.0, zScore.Value));
				}
			}

			return model;
		}

		#region Outlets

		[Outlet]
		PlotView plotView { get; set; }

		#endregion
	}
}
