/*
 * Manages a macOS manual-entry screen where the user builds a list of measurement rows, one table
 * row per DataRow, and hands that list to the main window controller to compare against standards
 * or to export. The list starts empty, grows when the add button is pressed, shrinks through
 * removeMeasurmentAtIndex, and is edited in place by MeasureCell views that call DataChangedForRow
 * with their stored row index. After any change to the list's length, ReloadData runs so the table
 * asks GetRowCount and ViewForTableColumn again. Labels are translated on awake and again on each
 * language-change notification. The application type (fetal or infant) decides the week range, the
 * default row contents and whether the sex selector is shown.
 */
namespace Intergrowthosx
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using AppKit;
	using Foundation;
	using OxyPlot;

	using Intergrowth_21.Common.PCL;
	using Intergrowth_21.Common.PCL.Models;


	/// <summary>
	/// Controller for the view used to display measurements list.
	/// 
	/// View: MeasuresInputView.xib
	/// 
	/// </summary>
	[Register ("MeasuresInputViewController")]
	public class MeasuresInputViewController : NSViewController
	{

		/// <summary>
		/// Model behind the table: item i is shown in table row i, so its order and count must
		/// match what the table last loaded; replacing or resizing it from outside needs a
		/// ReloadData.
		/// </summary>
		public List<DataRow> measurements;

		/// <summary>
		/// Token returned by AddObserver, kept so a later awake can remove the earlier registration
		/// before adding a new one.
		/// </summary>
		NSObject languageObserver;


		/// <summary>
		/// Each of the three constructors (native handle, nib decoding, or loading the named nib
		/// from the main bundle) runs Initialize, so measurements is non-null before AwakeFromNib
		/// or any data source call.
		/// </summary>
		public MeasuresInputViewController (IntPtr handle) : base (handle)
		{
			Initialize();
		}

		[Export ("initWithCoder:")]
		public MeasuresInputViewController (NSCoder coder) : base (coder)
		{
			Initialize();
		}

		public MeasuresInputViewController () : base ("MeasuresInputView", NSBundle.MainBundle)
		{
			Initialize();
		}

		// Set up defaults
		void Initialize ()
		{
			measurements = new List<DataRow>();
		}


		/// <summary>
		/// Overridden method NSViewController#AwakeFromNib
		/// </summary>
		public override void AwakeFromNib ()
		{
			base.AwakeFromNib();

			// Set the table view controller as a data source {{
			this.tableView.WeakDelegate = this;
			// The table calls this controller's exported selectors directly for both delegate and
			// data source work.
			this.tableView.WeakDataSource = this;
			this.tableView.SelectionHighlightStyle = NSTableViewSelectionHighlightStyle.None;
			// }}

			// Disable scrollbar for the table view
			this.tableView.EnclosingScrollView.HasVerticalScroller = false;

			// The observer keeps the labels in step with the interface language for the life of
			// this controller; a controller awakened again replaces its earlier observer.
			if (languageObserver != null)
				NSNotificationCenter.DefaultCenter.RemoveObserver (languageObserver);
			languageObserver = NSNotificationCenter.DefaultCenter.AddObserver ((NSString)"com.velrevel.dorlezo.Intergrowth-osx.languageChanged", AppLanguageChanged);

			// Segment 0 is the one the add action reads as male.
			this.sexSegmentedControl.SelectedSegment = 0;

			// Labels are applied once here, because the observer only reacts to later language
			// changes.
			UpdateLabels();
		}


		// Convenience accessor
		new public MeasuresInputView View {
			get {
				// The cast throws InvalidCastException if the nib's root view is not a
				// MeasuresInputView.
				return (MeasuresInputView)base.View;
			}
		}


		/// <summary>
		/// Callback method from MeasureCell
		/// 
		/// Called when a measure in a row has changed
		/// </summary>
		/// <param name="rowIndex">Row index.</param>
		/// <param name="dataRow">Data row.</param>
		public void DataChangedForRow(int rowIndex, DataRow dataRow) {

			// Update our model
			this.measurements [rowIndex] = dataRow;

		}


		/// <summary>
		/// Reload the table view
		/// </summary>
		public void ReloadData() {

			// The table re-queries the row count and rebuilds cell views, so each MeasureCell
			// receives its current row index again.
			this.tableView.ReloadData();

		}


		/// <summary>
		/// Gets the week minimum
		/// </summary>
		/// <returns>The week minimum.</returns>
		public static int getWeekMinimum() {

			// Fetal weeks start at 14 and infant weeks at 27, the same GestationalWeek given to
			// new rows in the add action; any other application type gets 0.
			if (AppDelegate.APPLICATION_TYPE == ApplicationType.FETAL) {
				return 14;
			} else if (AppDelegate.APPLICATION_TYPE == ApplicationType.INFANT) {
				return 27;
			}

			return 0;
		}

		/// <summary>
		/// Gets the week maximum
		/// </summary>
		/// <returns>The week maximum.</returns>
		public static int getWeekMaximum() {

			// Fetal weeks end at 40 and infant weeks at 64; any other application type gets 1.
			if (AppDelegate.APPLICATION_TYPE == ApplicationType.FETAL) {
				return 40;
			} else if (AppDelegate.APPLICATION_TYPE == ApplicationType.INFANT) {
				return 64;
			}

			return 1;
		}

		/// <summary>
		/// Removes the measurment at index.
		/// </summary>
		/// <param name="index">Index.</param>
		public void removeMeasurmentAtIndex(int index) {

			// Indices at or past Count are ignored; a negative index still reaches RemoveAt and
			// throws ArgumentOutOfRangeException. With 3 rows, index 3 is skipped, while index 1
			// removes the second row and the former third row becomes row 1.
			if (this.measurements != null && this.measurements.Count > index) {

				this.measurements.RemoveAt(index);

			}

			// Reloads even when nothing was removed; after a removal this renumbers the row
			// indices that later cells hold.
			this.ReloadData();
		}

		/// <summary>
		/// Fired when application language changes
		/// </summary>
		/// <param name="obj">Object.</param>
		private void AppLanguageChanged(NSNotification obj) {

			UpdateLabels ();

		}

		/// <summary>
		/// Updates UI element labels with translations
		/// </summary>
		private void UpdateLabels() {

			// Segment 0 is male and 1 female, the order the add action relies on when it reads
			// SelectedSegment.
			this.sexSegmentedControl.SetLabel (LanguageHelper.GetTranslation("MANUAL_ENTRY_MALE"), 0);
			this.sexSegmentedControl.SetLabel (LanguageHelper.GetTranslation("MANUAL_ENTRY_FEMALE"), 1);

			this.sexTextField.StringValue = LanguageHelper.GetTranslation ("MANUAL_ENTRY_NEWBORN");

			this.buttonAddMeasurmentsSet.Title = LanguageHelper.GetTranslation ("MANUAL_ENTRY_ADD_BTN");
			this.buttonCompareToStandards.Title = LanguageHelper.GetTranslation ("MANUAL_ENTRY_COMPARE_BTN");
			this.buttonExport.Title = LanguageHelper.GetTranslation ("MANUAL_ENTRY_EXPORT");


			this.buttonAddMeasurmentsSet.Title = LanguageHelper.GetTranslation ("MANUAL_ENTRY_ADD_BTN");
			this.buttonCompareToStandards.Title = LanguageHelper.GetTranslation ("MANUAL_ENTRY_COMPARE_BTN");

			// For fetal data the sex selector is hidden and the text field shows the fetal label
			// instead of the newborn one; the infant case keeps the values set above.
			if (AppDelegate.APPLICATION_TYPE == ApplicationType.FETAL) {

				this.sexSegmentedControl.Hidden = true;
				this.sexTextField.StringValue = LanguageHelper.GetTranslation ("MANUAL_ENTRY_FETAL");
			}

		}



		#region Actions

		[Export ("addMeasurmentsSetButtonPressed:")]
		private void action_addMeasurmentsSetButtonPressed(NSObject sender) {

			// GestationalAge is in days, week × 7 + GestationalDay: 14 × 7 + 0 = 98 here and 27 ×
			// 7 + 0 = 189 for the infant rows. All three rows are built each time; only one is
			// added.
			DataRow dataRowFetalEmpty = new DataRow {
				Sex = this.sexSegmentedControl.SelectedSegment == 0 ? LanguageHelper.GetTranslation ("MANUAL_ENTRY_MALE") : LanguageHelper.GetTranslation ("MANUAL_ENTRY_FEMALE"),
				AbdominalCircumference = 0,
				BiparietalDiameter = 0,
				FemurLength = 0,
				HeadCircumference = 0,
				OccipitofrontalDiameter = 0,
				GestationalDay = 0,
				GestationalWeek = 14,
				GestationalAge = 98
			};

			DataRow dataRowInfantMaleEmpty = new DataRow {
				Sex = LanguageHelper.GetTranslation ("MANUAL_ENTRY_MALE"),
				HeadCircumference = 0,
				Length = 0,
				Weight = 0,
				GestationalDay = 0,
				GestationalWeek = 27,
				GestationalAge = 189
			};

			DataRow dataRowInfantFemaleEmpty = new DataRow {
				Sex = this.sexSegmentedControl.SelectedSegment == 0 ? LanguageHelper.GetTranslation ("MANUAL_ENTRY_MALE") : LanguageHelper.GetTranslation ("MANUAL_ENTRY_FEMALE"),
				HeadCircumference = 0,
				Length = 0,
				Weight = 0,
				GestationalDay = 0,
				GestationalWeek = 27,
				GestationalAge = 189
			};

			// For any application type other than fetal or infant nothing is added, but the table
			// is still reloaded.
			if (AppDelegate.APPLICATION_TYPE == ApplicationType.FETAL) {

				this.measurements.Add (dataRowFetalEmpty);

			} else if (AppDelegate.APPLICATION_TYPE == ApplicationType.INFANT) {

				if (this.sexSegmentedControl.SelectedSegment == 0) {

					this.measurements.Add (dataRowInfantMaleEmpty);
				
				} else {

					this.measurements.Add (dataRowInfantFemaleEmpty);
				}

			}
				
			this.ReloadData ();

		}

		[Export ("compareToStandardsButtonPressed:")]
		private void action_compareToStandardsButtonPressed(NSObject sender) {

			// An empty list stops the action before the main window is looked up.
			if ( this.measurements.Count() == 0) return;

			// The first application window is expected to be the MainWindow that owns the compare
			// and export logic; when it is not, or its controller is null, nothing happens.
			MainWindow window = NSApplication.SharedApplication.Windows [0] as MainWindow;
			// The null-conditional gives null when Windows[0] is not a MainWindow; the explicit
			// cast throws if its controller is some other type.
			MainWindowController mainController = (MainWindowController)window?.WindowController;

			if (mainController != null) {

				mainController.CompareToStandards (this.measurements);

			}

		}

		[Export ("exportButtonPressed:")]
		private void action_exportButtonPressed(NSObject sender) {

			if ( this.measurements.Count() == 0) return;

			// Same window lookup as the compare action; only the called method differs.
			MainWindow window = NSApplication.SharedApplication.Windows [0] as MainWindow;
			MainWindowController mainController = (MainWindowController)window?.WindowController;

			if (mainController != null) {

				mainController.Export (this.measurements);

			}
		}


		/// <summary>
		/// The sex choice is read from SelectedSegment when a row is added, so nothing has to
		/// happen at the moment it changes.
		/// </summary>
		[Export ("sexSegmentedControlValueChanged:")]
		private void action_sexSegmentedControlValueChanged(NSObject sender) {

		}

		#endregion



		#region NSTableViewDataSource Methods


		/// <summary>
		/// Get the number of rows in the table view.
		/// </summary>
		/// <returns>The row count</returns>
		/// <param name="tableView">Table view.</param>
		[Export("numberOfRowsInTableView:")]
		public virtual nint GetRowCount (NSTableView tableView)
		{
			// A null list reports zero rows rather than throwing.
			return measurements != null ? measurements.Count : 0;
		}


		#endregion

		#region NSTableViewDelegate
		[Export("selectionShouldChangeInTableView:")]
		public virtual bool SelectionShouldChange (NSTableView tableView)
		{
			// Selection is always allowed, though the highlight style set on awake keeps it from
			// being drawn.
			return true;
		}

		[Export("tableView:sizeToFitWidthOfColumn:")]
		public virtual nfloat GetSizeToFitColumnWidth (NSTableView tableView, nint column)
		{
			// Returns a fixed width of 10 for any column the table asks to size to fit.
			return 10;
		}

		[Export("tableView:willDisplayCell:forTableColumn:row:")]
		public virtual void WillDisplayCell (NSTableView tableView, NSObject cell, NSTableColumn tableColumn, nint row)
		{
		}

		[Export("tableView:objectValueForTableColumn:row:")]
		public virtual NSObject GetObjectValue (NSTableView tableView, NSTableColumn tableColumn, nint row)
		{

			// Only the MeasureCell column gets a value, and it is a fixed string rather than data
			// from measurements; other columns get null.
			if (tableColumn.Identifier == "MeasureCell") {

				return new NSString ("Data for Measure Cell");

			}

			return null;
		}

		[Export("tableView:viewForTableColumn:row:")]
		public virtual NSView ViewForTableColumn (NSTableView tableView, NSTableColumn tableColumn, nint row)
		{

			if (tableColumn.Identifier == "MeasureCell") {

				// If the made view is not a MeasureCell, the as-cast yields null and the next line
				// throws NullReferenceException.
				var measureCell = tableView.MakeView ("MeasureCell", this) as MeasureCell;

				// Labels count from 1: row 0 shows "Data 1".
				measureCell.TextField.StringValue = "Data " + (row + 1);
				measureCell.mMeasuresInputViewController = this;
				// MeasureCell uses this back-reference and index to call DataChangedForRow; the
				// index stays correct only until rows are added or removed, which is why those
				// paths reload.
				measureCell.mCellTableViewIndex = row;

				// row stays below Count because the table takes its row count from GetRowCount.
				measureCell.setDataRow (this.measurements [ (int)row ]);

				return measureCell;
			}

			return null;
		}
		#endregion

		#region Outlets

		/// <summary>
		/// Outlets are connected from the xib and are null until the nib has loaded, so label and
		/// table setup belongs in AwakeFromNib, not the constructors.
		/// </summary>
		[Outlet]
		NSButton buttonAddMeasurmentsSet { get; set; }

		[Outlet]
		NSButton buttonCompareToStandards { get; set; }

		[Outlet]
		NSButton buttonExport { get; set; }

		[Outlet]
		NSSegmentedControl sexSegmentedControl { get; set; }

		[Outlet]
		NSTextField sexTextField { get; set; }

		[Outlet]
		NSTableView tableView { get; set; }

		/// <summary>
		/// Disposes each outlet's native wrapper and clears the property, so a second call skips it
		/// and any later access meets null.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (buttonAddMeasurmentsSet != null) {
				buttonAddMeasurmentsSet.Dispose ();
				buttonAddMeasurmentsSet = null;
			}

			if (buttonCompareToStandards != null) {
				buttonCompareToStandards.Dispose ();
				buttonCompareToStandards = null;
			}

			if (buttonExport != null) {
				buttonExport.Dispose ();
				buttonExport = null;
			}

			if (sexSegmentedControl != null) {
				sexSegmentedControl.Dispose ();
				sexSegmentedControl = null;
			}

			if (sexTextField != null) {
				sexTextField.Dispose ();
				sexTextField = null;
			}

			if (tableView != null) {
				tableView.Dispose ();
				tableView = null;
			}
		}

		#endregion
	}
}
