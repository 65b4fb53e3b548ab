/*
 * Gives each in-process test a throwaway install folder and server folder, and serves the server
 * folder over HTTP, recording each requested file name. Run resets the ConstStr statics and the
 * confirm handler, then calls the updater's private Main by reflection on an STA thread. There, a
 * WinForms timer polls the open forms every 100 ms and offers them to the step callbacks in order.
 * Log polls for the sample program's log file, and Dispose stops the listener and deletes both
 * folders.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AutoUpdater.AutoUpdateHelper;
using AutoUpdaterApp;
using Xunit;

namespace AutoUpdater.Tests
{
    /// <summary>
    /// The sample of stubs/: a fresh copy of stubs/install as the updater's folder, and a copy of
    /// stubs/server served by an HttpListener on 127.0.0.1 that records what is asked of it.
    /// </summary>
    internal sealed class Sample : IDisposable
    {
        /// <summary>
        /// Found once per test run by walking up from the test assembly's folder.
        /// </summary>
        public static readonly string Stubs = FindStubs();
        public readonly string Install = NewFolder();
        public readonly string Server = NewFolder();
        /// <summary>
        /// Holds only file names, in arrival order. A request for "Application
        /// Files/SampleApp_1_0_0_1/New.txt" is recorded as "New.txt".
        /// </summary>
        public readonly List<string> Requests = new List<string>();
        /// <summary>
        /// A request whose file name equals this value waits 3 seconds before being answered, which
        /// leaves a test time to act while a download is in flight.
        /// </summary>
        public string SlowFile;
        public readonly string Url;
        private readonly HttpListener listener = new HttpListener();

        public Sample()
        {
            Copy(Path.Combine(Stubs, "install"), Install);
            Copy(Path.Combine(Stubs, "server"), Server);
            Url = "http://127.0.0.1:" + FreePort() + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            // A background thread, so the listener loop does not keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string AppFiles => Path.Combine(Server, "Application Files", "SampleApp_1_0_0_1");

        public static int FreePort()
        {
            // Binding port 0 lets the system pick a free port; the probe is stopped again so the
            // caller can bind that port itself.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Runs the updater's Main with the sample as its folder, on a thread of its own as Mono keeps a message
        /// queue a thread and the updater's exit may leave a quit in it; each step acts on the open forms in turn.
        /// </summary>
        public int Run(string type, params Func<Form, bool>[] steps)
        {
            // A trailing slash is required because the updater joins the base folder and file
            // names by plain concatenation.
            ConstStr.AppBaseDirectory = Install + "/";
            ConstStr.XSkipFilePath = ConstStr.AppBaseDirectory + "AutoUpdateConfig.xml";
            ConstStr.ExitCode = 0;
            // Cleared so that assertions on the handler see only this run's state.
            UpdaterProgram.DownloadConfirmHandler = null;
            int step = 0, code = 0;
            Exception error = null;
            var thread = new Thread(() =>
            {
                // A WinForms timer ticks on the thread that created it, so every step runs on the
                // same thread as Main's forms.
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    // The forms are copied to a list because a step may close a form during the
                    // loop. A step returning false leaves the step index unchanged, and several
                    // steps can advance within one tick.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        // Only visible forms are offered, so the hidden CheckUpdate form is never
                        // passed to a step.
                        if (step < steps.Length && form.Visible && steps[step](form))
                        {
                            step++;
                        }
                    }
                };
                timer.Start();
                try
                {
                    MethodInfo main = typeof(UpdaterProgram).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
                    // Main receives the deployment URL and the type argument, and its int result
                    // is the updater's exit code.
                    code = (int)main.Invoke(null, new object[] { new[] { Url + "SampleApp.application", type } });
                }
                catch (Exception e)
                {
                    error = e;
                }
                timer.Dispose();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!thread.Join(TimeSpan.FromSeconds(60)))
            {
                throw new TimeoutException("the updater is still running at step " + (step + 1));
            }
            if (error != null)
            {
                // Exceptions from Main arrive wrapped in a TargetInvocationException by the
                // reflection call.
                throw error;
            }
            // Fails if Main returned before every step had matched a form.
            Assert.True(step == steps.Length, "the updater ended before step " + (step + 1));
            return code;
        }

        /// <summary>Clicks a button of a form from the form's own thread.</summary>
        public static bool Click(Form form, string button)
        {
            // Reads the private button field by its name, for example "yesButton".
            var field = (Button)form.GetType().GetField(button, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            // BeginInvoke queues the click and returns at once, so the timer tick finishes before
            // the click's handlers run.
            form.BeginInvoke(new Action(field.PerformClick));
            return true;
        }

        /// <summary>Answers a message box, the only forms that are not the updater's own.</summary>
        public static bool Answer(Form form, DialogResult result)
        {
            // The updater's own forms are refused, so the step keeps waiting until a message box
            // appears.
            if (form is CheckUpdate || form is DownloadConfirm || form is Completed)
            {
                return false;
            }
            // Setting DialogResult on a modal dialog closes it with that result.
            form.BeginInvoke(new Action(() => form.DialogResult = result));
            return true;
        }

        /// <summary>What the sample program logged of its starts, once it has logged <paramref name="lines"/> lines.</summary>
        public string[] Log(int lines = 1)
        {
            string log = Path.Combine(Install, "SampleApp.log");
            // Polls up to 100 times at 100 ms, about 10 seconds, for the requested number of
            // lines.
            for (int i = 0; i < 100 && (!File.Exists(log) || File.ReadAllLines(log).Length < lines); i++)
            {
                Thread.Sleep(100);
            }
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        public string InstalledVersion()
        {
            return XmlManifestHelper.GetVersion(XmlHelper.LoadFile(Path.Combine(Install, "SampleApp.exe.manifest")));
        }

        public void Dispose()
        {
            // Closing the listener makes GetContext throw, which ends the Serve loop.
            listener.Close();
            try
            {
                Directory.Delete(Install, true);
                Directory.Delete(Server, true);
            }
            catch (IOException)
            {
                // the sample program that the updater started may still be writing its log
            }
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                // Each request is answered on the thread pool, so a slow file does not hold back
                // other requests.
                ThreadPool.QueueUserWorkItem(delegate { Answer(context); });
            }
        }

        private void Answer(HttpListenerContext context)
        {
            // Unescaping turns "Application%20Files" into "Application Files", so the path matches
            // the folder on disk.
            string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
            lock (Requests)
            {
                Requests.Add(Path.GetFileName(path));
            }
            try
            {
                if (Path.GetFileName(path) == SlowFile)
                {
                    Thread.Sleep(3000);
                }
                // A path with no matching file under Server gets a 404 response.
                string file = Path.Combine(Server, path);
                if (File.Exists(file))
                {
                    byte[] data = File.ReadAllBytes(file);
                    context.Response.OutputStream.Write(data, 0, data.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
            catch (Exception)
            {
                // the updater stopped the download
            }
        }

        private static string FindStubs()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs", "install")))
            {
                // The trailing slash is trimmed so that GetDirectoryName steps up one folder
                // instead of dropping only an empty last segment.
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            return Path.Combine(dir, "stubs");
        }

        private static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "autoupdater-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        // cp keeps the sample program's run bit
        private static void Copy(string from, string to)
        {
            // The "/." source copies the folder's contents, hidden entries included, into the
            // existing target folder.
            Process.Start("cp", "-r \"" + from + "/.\" \"" + to + "\"").WaitForExit();
        }
    }
}
