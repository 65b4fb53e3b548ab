/*
 * Starts the main application from the base directory and checks whether the process may write
 * there. StartMain and StartSkipMain differ only in the argument passed, and both read
 * ConstStr.CurrentApplicationInfo, so it must be set before either is called. Both do nothing when
 * the file is missing.
 */
using System;
using System.Diagnostics;
using System.Security.Permissions;
using System.Security.AccessControl;
using System.Security.Principal;
using System.IO;

namespace AutoUpdater.AutoUpdateHelper
{
    public class ProcessHelper
    {
        public static void StartSkipMain()
        {
            string appPath = ConstStr.AppBaseDirectory + ConstStr.CurrentApplicationInfo.AppFileName;
            if (File.Exists(appPath))
            {
                Process.Start(appPath, "1");
            }
        }

        public static void StartMain()
        {
            string appPath = ConstStr.AppBaseDirectory + ConstStr.CurrentApplicationInfo.AppFileName;
            if (File.Exists(appPath))
            {
                Process.Start(appPath, "0");
            }
        }

        public static bool HasOperationPermission(string folder)
        {
            bool result;
            if (Path.IsPathRooted(folder))
            {
                // Probes write access by creating and then deleting a uniquely named subfolder.
                // The "N" format gives 32 hex digits without hyphens. Any exception, such as
                // access denied, gives false.
                string path = Path.Combine(folder, Guid.NewGuid().ToString("N"));
                try
                {
                    Directory.CreateDirectory(path);
                    Directory.Delete(path);
                    result = true;
                }
                catch (Exception)
                {
                    result = false;
                }
                return result;
            }
            // A relative path throws instead of returning false.
            throw new Exception("必须为绝对路径");
        }

        public static bool IsAdministrator()
        {
            WindowsIdentity current = WindowsIdentity.GetCurrent();
            WindowsPrincipal windowsPrincipal = new WindowsPrincipal(current);
            return windowsPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
