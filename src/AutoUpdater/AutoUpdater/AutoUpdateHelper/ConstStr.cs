/*
 * Process-wide static state shared by the updater: the command-line URL and update type, the exit
 * code, the base directory, the parsed application info, versions and the skip-file path. The
 * static constructor sets the defaults before first use.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace AutoUpdater.AutoUpdateHelper
{
	public class ConstStr
	{
		/// <summary>
		/// 更新模式
		/// </summary>
		public static int UpdateType;

		public static int ExitCode;

		public static string AppBaseDirectory;

		public static string AutoCheckUpdateUrl;

		public static string AutoCheckUpdateBaseUrl;

		public static ApplicationInfo CurrentApplicationInfo;

		public static Version LocalVersion;

		public static Version ServiceVersion;

		public const string XAttributeSkipName = "SkipVersion";

		public static string XSkipFilePath;

		public static string GetAppName()
		{
			string executablePath = Application.ExecutablePath;
			// Only the extension is lowercased, for example "Updater.EXE" becomes "Updater.exe".
			return Path.GetFileNameWithoutExtension(executablePath) + Path.GetExtension(executablePath).ToLower();
		}

		static ConstStr()
		{
			ExitCode = 0;
			AppBaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
			AutoCheckUpdateUrl = "";
			AutoCheckUpdateBaseUrl = "";
			// Plain concatenation relies on BaseDirectory ending in a separator.
			XSkipFilePath = AppBaseDirectory + "AutoUpdateConfig.xml";
		}
	}
}
