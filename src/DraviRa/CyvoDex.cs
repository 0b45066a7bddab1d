/*
 * Static fields for languages, resolutions, banner method and position, orientation and a loaded
 * flag, plus an enum with two JSON kinds.
 */
namespace DraviRa {
	internal static class CyvoDex {
		public static string[] availableLanguages;
		public static string[] resolutions;
		public static string bannerMethod;
		public static banPos bannerPosition;
		public static string orientation;
		public static bool _loaded;

		public struct banPos {
			public string x;
			public string y;
		}
	}

	public enum TypeJson {
		ProjectInfo = 0,
		BuildParams = 1,
	}
}
