/*
 * Edits one measurement set in a table row. setDataRow copies a DataRow into the text fields, and
 * the measureChanged: action copies every field back, recomputes age in days and hands the row to
 * the owning screen along with this cell's index. The remove action asks that screen to drop the
 * row at the same index, so both public fields must be set before either action fires.
 */
namespace Intergrowthosx
{
	using System;

	using AppKit;
	using Foundation;

	using Intergrowth_21.Common.PCL.Models;

	[Register ("MeasureCell")]
	public class MeasureCell : NSTableCellView
	{
		public MeasuresInputViewController mMeasuresInputViewController;
		public nint mCellTableViewIndex;

		DataRow dataRow;

		public MeasureCell (IntPtr handle) : base (handle)
		{
		}

		public void setDataRow (DataRow dataRow)
		{
			this.dataRow = dataRow;

			this.weekTextField.DoubleValue = dataRow.GestationalWeek;
			this.dayTextField.DoubleValue = dataRow.GestationalDay;
			this.abdominalCircumferenceTextField.DoubleValue = dataRow.AbdominalCircumference;
			this.biparietalDiameterTextField.DoubleValue = dataRow.BiparietalDiameter;
			this.femurLengthTextField.DoubleValue = dataRow.FemurLength;
			this.headCircumferenceTextField.DoubleValue = dataRow.HeadCircumference;
			this.occipitofrontalDiameterTextField.DoubleValue = dataRow.OccipitofrontalDiameter;
			this.lengthTextField.DoubleValue = dataRow.Length;
			this.weightTextField.DoubleValue = dataRow.Weight;
		}

		#region Actions

		/// <summary>
		/// One action serves all the fields, so the sender is ignored and every field is reread.
		/// </summary>
		[Export ("measureChanged:")]
		private void action_measureChanged (NSObject sender)
		{
			// The week is held within the application type's range
			this.weekTextField.DoubleValue = Math.Clamp ((int)this.weekTextField.DoubleValue, MeasuresInputViewController.getWeekMinimum (), MeasuresInputViewController.getWeekMaximum ());

			// After the clamp the field holds a whole week: 20.9 is cut to 20, and with a maximum
			// of 40, an entered 45 becomes 40.
			this.dataRow.GestationalWeek = (int)this.weekTextField.DoubleValue;
			this.dataRow.GestationalDay = (int)this.dayTextField.DoubleValue;
			// The day is not clamped; e.g. 20 weeks and 3 days give 143 days.
			this.dataRow.GestationalAge = this.dataRow.GestationalWeek * 7 + this.dataRow.GestationalDay;
			// A measure of 0, which is what an empty field reads as, counts as not taken in
			// ZScores.
			this.dataRow.AbdominalCircumference = this.abdominalCircumferenceTextField.DoubleValue;
			this.dataRow.BiparietalDiameter = this.biparietalDiameterTextField.DoubleValue;
			this.dataRow.FemurLength = this.femurLengthTextField.DoubleValue;
			this.dataRow.HeadCircumference = this.headCircumferenceTextField.DoubleValue;
			this.dataRow.OccipitofrontalDiameter = this.occipitofrontalDiameterTextField.DoubleValue;
			this.dataRow.Length = this.lengthTextField.DoubleValue;
			this.dataRow.Weight = this.weightTextField.DoubleValue;

			this.mMeasuresInputViewController.DataChangedForRow ((int)this.mCellTableViewIndex, this.dataRow);
		}

		[Export ("removeButtonPressed:")]
		private void action_removeButtonPressed (NSObject sender)
		{
			// Removal goes by index, not by row object, so mCellTableViewIndex must match the
			// screen's list.
			this.mMeasuresInputViewController.removeMeasurmentAtIndex ((int)this.mCellTableViewIndex);
		}

		#endregion

		#region Outlets

		[Outlet]
		NSTextField weekTextField { get; set; }

		[Outlet]
		NSTextField dayTextField { get; set; }

		[Outlet]
		NSTextField abdominalCircumferenceTextField { get; set; }

		[Outlet]
		NSTextField biparietalDiameterTextField { get; set; }

		[Outlet]
		NSTextField femurLengthTextField { get; set; }

		[Outlet]
		NSTextField headCircumferenceTextField { get; set; }

		[Outlet]
		NSTextField occipitofrontalDiameterTextField { get; set; }

		[Outlet]
		NSTextField lengthTextField { get; set; }

		[Outlet]
		NSTextField weightTextField { get; set; }

		#endregion
	}
}
