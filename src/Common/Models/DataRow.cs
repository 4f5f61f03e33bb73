namespace Intergrowth_21.Common.PCL.Models
{
	// Fetal measures in mm; infant head circumference and length in cm, weight in kg; 0 when not taken
	public class DataRow
	{
		public string Sex { get; set; }
		public double AbdominalCircumference { get; set; }
		public double BiparietalDiameter { get; set; }
		public double FemurLength { get; set; }
		public double HeadCircumference { get; set; }
		public double OccipitofrontalDiameter { get; set; }
		public double Length { get; set; }
		public double Weight { get; set; }
		public int GestationalWeek { get; set; }
		public int GestationalDay { get; set; }
		// Age in days: week * 7 + day
		public int GestationalAge { get; set; }
	}
}
