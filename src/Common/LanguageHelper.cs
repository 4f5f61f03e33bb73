/*
 * Translates a fixed set of label keys by position: a key's index in keys picks the same slot in
 * the current language's array, so every array must match keys in order and length.
 */
namespace Intergrowth_21.Common.PCL
{
	using System.Collections.Generic;

	public static class LanguageHelper
	{
		static Dictionary<string, string[]> translations = new Dictionary<string, string[]> {
			{ "English", new[] { "Male", "Female", "Newborn", "Fetus", "Add measurements", "Compare to standards", "Export" } },
			{ "Español", new[] { "Masculino", "Femenino", "Recién nacido", "Feto", "Añadir medidas", "Comparar con estándares", "Exportar" } }
		};

		static List<string> keys = new List<string> { "MANUAL_ENTRY_MALE", "MANUAL_ENTRY_FEMALE", "MANUAL_ENTRY_NEWBORN", "MANUAL_ENTRY_FETAL", "MANUAL_ENTRY_ADD_BTN", "MANUAL_ENTRY_COMPARE_BTN", "MANUAL_ENTRY_EXPORT" };

		public static string CurrentLanguage = "English";

		public static IEnumerable<string> Languages => translations.Keys;

		/// <summary>
		/// An unknown key gives index -1 and throws.
		/// </summary>
		public static string GetTranslation (string key) => translations [CurrentLanguage] [keys.IndexOf (key)];
	}
}
