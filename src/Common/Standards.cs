/*
 * Scores one row against the growth standards cited below and returns a z-score for each measure
 * that was taken, keyed by an English display name. Each measure's expected mean and standard
 * deviation are formulas in age in weeks. Infant formulas also shift by sex, and infant length and
 * weight are scored on the log scale.
 */
namespace Intergrowth_21.Common.PCL
{
	using System;
	using System.Collections.Generic;

	using Intergrowth_21.Common.PCL.Models;

	// Fetal: Papageorghiou AT et al., Lancet 2014; 384: 869-79. Preterm infants: Villar J et al., Lancet Glob Health 2015; 3: e681-91.
	public static class Standards
	{
		public static Dictionary<string, double> ZScores (ApplicationType type, DataRow row)
		{
			// x is age in weeks, e.g. 140 days gives 20; l is its natural log.
			double x = row.GestationalAge / 7.0, x2 = x * x, x3 = x2 * x, l = Math.Log (x);
			// m is 1 only when Sex matches the male label of the language that is current at call
			// time.
			double m = row.Sex == LanguageHelper.GetTranslation ("MANUAL_ENTRY_MALE") ? 1 : 0;
			var zScores = new Dictionary<string, double> ();

			void Add (string name, double value, double mean, double sd, bool onLog = false)
			{
				// Zero means the measure was not taken, so that measure gets no entry.
				if (value != 0) {
					zScores [name] = ((onLog ? Math.Log (value) : value) - mean) / sd;
				}
			}

			if (type == ApplicationType.FETAL) {
				Add ("Abdominal circumference", row.AbdominalCircumference, -81.3243 + 11.6772 * x - 0.000561865 * x3, -4.36302 + 0.121445 * x2 - 0.0130256 * x3 + 0.00282143 * x3 * l);
				Add ("Biparietal diameter", row.BiparietalDiameter, 5.60878 + 0.158369 * x2 - 0.00256379 * x3, Math.Exp (0.101242 + 0.00150557 * x3 - 0.000771535 * x3 * l + 0.0000999638 * x3 * l * l));
				// At 20 weeks the mean is about 31.29 mm and the SD about 1.776, so 30 mm scores
				// (30 - 31.29) / 1.776 ≈ -0.73.
				Add ("Femur length", row.FemurLength, -39.9616 + 4.32298 * x - 0.0380156 * x2, Math.Exp (0.605843 - 42.0014 / x2 + 0.00000917972 * x3));
				Add ("Head circumference", row.HeadCircumference, -28.2849 + 1.69267 * x2 - 0.397485 * x2 * l, 1.98735 + 0.0136772 * x3 - 0.00726264 * x3 * l + 0.000976253 * x3 * l * l);
				Add ("Occipitofrontal diameter", row.OccipitofrontalDiameter, -12.4097 + 0.626342 * x2 - 0.148075 * x2 * l, Math.Exp (-0.880034 + 0.0631165 * x2 - 0.0317136 * x2 * l + 0.00408302 * x2 * l * l));
			} else {
				Add ("Head circumference", row.HeadCircumference, 55.53617 - 852.0059 / x + 0.7957903 * m, 3.0582292 + 3910.05 / x2 - 180.5625 / x);
				Add ("Length", row.Length, 4.136244 - 547.0018 / x2 + 0.0026066 * x + 0.0314961 * m, 0.050489 + 310.44761 / x2 - 90.0742 * l / x2, true);
				Add ("Weight", row.Weight, 2.591277 - 0.01155 * Math.Sqrt (x) - 2201.705 / x2 + 0.0911639 * m, 0.1470258 + 505.92394 / x2 - 140.0576 * l / x2, true);
			}

			return zScores;
		}
	}
}
