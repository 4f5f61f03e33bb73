/*
 * Picks which set of growth formulas Standards.ZScores applies.
 */
namespace Intergrowth_21.Common.PCL
{
	public enum ApplicationType
	{
		FETAL,
		INFANT
	}
}
