/*
 * Entry point that needs two arguments: an update URL and an integer update type. With anything
 * else it returns 0 without showing any window. It derives the base URL, and for type 2 it
 * relaunches itself elevated when it lacks write access. Otherwise it runs the CheckUpdate form
 * and returns ConstStr.ExitCode.
 */
using System;
using System.Windows.Forms;
using AutoUpdater;
using AutoUpdater.AutoUpdateHelper;
using AutoUpdater.Properties;

namespace AutoUpdaterApp
{
	internal static class UpdaterProgram
	{
		public static CheckUpdate MainForm;

		public static DownloadConfirm DownloadConfirmHandler;

		public static Completed CompletedHandler;

		/// <summary>
		/// 应用程序的主入口点。
		/// </summary>
		[STAThread]
		private static int Main(string[] args)
		{
			if (args.Length > 1)
			{
				try
				{
					ConstStr.AutoCheckUpdateUrl = args[0];
					ConstStr.UpdateType = Convert.ToInt32(args[1]);
				}
				catch (Exception)
				{
					return 0;
				}
			}
			else
			{
				return 0;
			}
			// Keeps everything up to and including the last slash, for example "a/b/c.xml" gives
			// "a/b/". With no slash, num is -1 and the result is "".
			int num = ConstStr.AutoCheckUpdateUrl.LastIndexOf('/');
			ConstStr.AutoCheckUpdateBaseUrl = ConstStr.AutoCheckUpdateUrl.Substring(0, num + 1);
			if (ConstStr.UpdateType == 2)
			{
				bool hasPermission = ProcessHelper.IsAdministrator();
				if (!hasPermission)
				{
					// The folder probe runs only when the user is not an administrator.
					hasPermission = ProcessHelper.HasOperationPermission(ConstStr.AppBaseDirectory);
				}

				if (!hasPermission)
				{
					System.Diagnostics.ProcessStartInfo procStartInfo = new System.Diagnostics.ProcessStartInfo();
					procStartInfo.UseShellExecute = true;
					procStartInfo.WorkingDirectory = Environment.CurrentDirectory;
					procStartInfo.FileName = Application.ExecutablePath;
					// The "runas" verb asks Windows to start the copy elevated, which needs
					// UseShellExecute to be true.
					procStartInfo.Verb = "runas";
					if (args.Length != 0)
					{
						procStartInfo.Arguments = string.Join(" ", args);
					}
					try
					{
						System.Diagnostics.Process.Start(procStartInfo);
					}
					catch (System.ComponentModel.Win32Exception)
					{
						// A Win32Exception, for example when the user declines the elevation
						// prompt, ends the run with 1.
						return 1;
					}
					Application.Exit();
					return 0;
				}
			}
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			MainForm = new CheckUpdate();
			Application.Run(MainForm);
			Console.WriteLine("退出代码：" + ConstStr.ExitCode);
			// Returns whatever ExitCode holds after the form closes, which is 0 unless something
			// changes it.
			return ConstStr.ExitCode;
		}
	}
}
