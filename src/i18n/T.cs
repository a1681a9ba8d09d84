namespace com.quavarex.i18n {
	/// <summary>
	/// The game's texts. The game ships no translations, so a text stands for itself.
	/// </summary>
	public static class T {
		public static string UI(string text, params object[] args) {
			return args == null || args.Length == 0 ? text : string.Format(text, args);
		}

		public static string RecipeLocked(string text) {
			return text;
		}

		public static string Achievements(string title) {
			return title;
		}

		public static string ItemNames(string name) {
			return name;
		}

		public static string Mobs(string name, params object[] args) {
			return UI(name, args);
		}

		public enum Language {
			N,
			en,
			de,
			ru
		}

		public static Language currentLanguage = Language.en;

		/// <summary>
		/// The text in the current language from the sheet; null while the sheet has none.
		/// </summary>
		public static string translate(SheetTitle sheet, string text) {
			return null;
		}
	}
}
