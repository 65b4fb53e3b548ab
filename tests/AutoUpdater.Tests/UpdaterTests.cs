/*
 * Exercises the updater end to end. Two tests launch the built updater under mono as a child
 * process and check only its exit code. The other tests use Sample.Run with step callbacks that
 * click buttons or answer message boxes, then check the exit code, the server requests, the
 * installed files and the sample program's log. Parallel runs are disabled for the assembly
 * because the runs share ConstStr, XmlManifestHelper, UpdaterProgram's statics and
 * Application.OpenForms.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using AutoUpdater.AutoUpdateHelper;
using AutoUpdaterApp;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AutoUpdater.Tests
{
    public class UpdaterTests
    {
        private static int RunExe(string args, bool display)
        {
            var start = new ProcessStartInfo("mono", "\"" + typeof(UpdaterProgram).Assembly.Location + "\" " + args) { UseShellExecute = false };
            if (!display)
            {
                // Removing DISPLAY leaves the child with no X display to open a window on.
                start.EnvironmentVariables.Remove("DISPLAY");
            }
            using (Process process = Process.Start(start))
            {
                // Waits up to 60 seconds before failing the test.
                Assert.True(process.WaitForExit(60000), "the updater did not end");
                return process.ExitCode;
            }
        }

        private static void AssertInstallAt1001(Sample sample)
        {
            Assert.Equal("1.0.0.1", sample.InstalledVersion());
            Assert.Equal(File.ReadAllText(Path.Combine(sample.AppFiles, "SampleApp.exe")), File.ReadAllText(Path.Combine(sample.Install, "SampleApp.exe")));
            Assert.True(File.Exists(Path.Combine(sample.Install, "New.txt")));
            Assert.False(File.Exists(Path.Combine(sample.Install, "Old.txt")));
            Assert.Empty(Directory.GetFileSystemEntries(sample.Install, "*BackUpUpgrade*"));
        }

        private static void AssertInstallAt1000(Sample sample)
        {
            Assert.Equal("1.0.0.0", sample.InstalledVersion());
            // The installed exe must still match the untouched stub copy.
            Assert.Equal(File.ReadAllText(Path.Combine(Sample.Stubs, "install", "SampleApp.exe")), File.ReadAllText(Path.Combine(sample.Install, "SampleApp.exe")));
            Assert.True(File.Exists(Path.Combine(sample.Install, "Old.txt")));
        }

        [Fact]
        public void WithOneArgumentExitsAtOnceWithoutWindow()
        {
            Assert.Equal(0, RunExe("http://127.0.0.1/SampleApp.application", false));
        }

        [Fact]
        public void WhenNothingListensExitsWithOne()
        {
            // A freshly probed port has no listener, so the remote load fails and CheckUpdate sets
            // exit code 1.
            Assert.Equal(1, RunExe("http://127.0.0.1:" + Sample.FreePort() + "/SampleApp.application 1", true));
        }

        [Fact]
        public void UpToDateInstallOfType2StartsTheProgramWithZero()
        {
            using (var sample = new Sample())
            {
                // Copying the server manifest over the local one makes the two versions equal, so
                // the run needs no steps.
                File.Copy(Path.Combine(sample.AppFiles, "SampleApp.exe.manifest"), Path.Combine(sample.Install, "SampleApp.exe.manifest"), true);
                Assert.Equal(0, sample.Run("2"));
                Assert.Null(UpdaterProgram.DownloadConfirmHandler);
                Assert.Equal(new[] { "SampleApp 1.0.0.0 started with 0" }, sample.Log());
            }
        }

        [Fact]
        public void CancelStartsTheProgramWithOneAndDownloadsNothing()
        {
            using (var sample = new Sample())
            {
                string title = null;
                // The assignment only captures the title inside the expression; a form's Text is
                // never null here, so the click always follows.
                Assert.Equal(0, sample.Run("1", f => f is DownloadConfirm && (title = f.Text) != null && Sample.Click(f, "noButton")));
                Assert.Equal("系统更新-SampleApp", title);
                // Cancelling downloads nothing beyond the deployment file and the manifest read
                // during the check.
                Assert.Equal(new[] { "SampleApp.application", "SampleApp.exe.manifest" }, sample.Requests);
                Assert.Equal(new[] { "SampleApp 1.0.0.0 started with 1" }, sample.Log());
                AssertInstallAt1000(sample);
            }
        }

        [Fact]
        public void SkipIsRememberedAndTheNextCheckDoesNotOfferTheVersion()
        {
            using (var sample = new Sample())
            {
                Assert.Equal(0, sample.Run("1", f => f is DownloadConfirm && Sample.Click(f, "skipButton")));
                // The config root holds the skipped version; on the second run it matches the
                // server version, so no confirm form opens.
                Assert.Equal("1.0.0.1", XDocument.Load(Path.Combine(sample.Install, "AutoUpdateConfig.xml")).Root.Value);
                Assert.Equal(0, sample.Run("1"));
                Assert.Null(UpdaterProgram.DownloadConfirmHandler);
                // Log(2) waits until both starts are logged.
                Assert.Equal(new[] { "SampleApp 1.0.0.0 started with 1", "SampleApp 1.0.0.0 started with 1" }, sample.Log(2));
                AssertInstallAt1000(sample);
            }
        }

        [Fact]
        public void UpdateDownloadsWhatChangedAndTheNextCheckFindsNothingToDo()
        {
            using (var sample = new Sample())
            {
                Assert.Equal(0, sample.Run("1",
                    f => f is DownloadConfirm && Sample.Click(f, "yesButton"),
                    f => f is Completed && Sample.Click(f, "okButton")));
                AssertInstallAt1001(sample);
                // Shared.txt must not be fetched, because the update should download only changed
                // files.
                Assert.DoesNotContain("Shared.txt", sample.Requests);
                Assert.Equal(new[] { "SampleApp 1.0.0.1 started with 0" }, sample.Log());
                // Cleared so that the second run's list holds only its own requests.
                sample.Requests.Clear();
                Assert.Equal(0, sample.Run("1"));
                Assert.Null(UpdaterProgram.DownloadConfirmHandler);
                // After the update, a check fetches only the deployment file and the manifest.
                Assert.Equal(new[] { "SampleApp.application", "SampleApp.exe.manifest" }, sample.Requests);
            }
        }

        [Theory]
        [InlineData("New.txt")]
        [InlineData("SampleApp.exe.manifest")] // the last file fetched
        public void AFileMissingOnTheServerRestoresTheBackup(string missing)
        {
            using (var sample = new Sample())
            {
                string caption = null;
                Assert.Equal(0, sample.Run("1",
                    f =>
                    {
                        if (!(f is DownloadConfirm))
                        {
                            return false;
                        }
                        // The file is deleted just before Yes is clicked, after the check has
                        // already read the manifest, so the download then gets a 404.
                        File.Delete(Path.Combine(sample.AppFiles, missing));
                        return Sample.Click(f, "yesButton");
                    },
                    f => Sample.Answer(f, DialogResult.OK) && (caption = f.Text) != null));
                Assert.Equal("提示", caption);
                // SampleApp.exe was requested, so the download started before the missing file
                // caused the backup to be restored.
                Assert.Contains("SampleApp.exe", sample.Requests);
                AssertInstallAt1000(sample);
                // No log means the sample program was never started.
                Assert.False(File.Exists(Path.Combine(sample.Install, "SampleApp.log")));
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ClosingDuringADownloadStopsAndRestoresOnlyWhenConfirmed(bool stop)
        {
            using (var sample = new Sample())
            {
                sample.SlowFile = "SampleApp.exe";
                var steps = new List<Func<Form, bool>>
                {
                    f => f is DownloadConfirm && Sample.Click(f, "yesButton"),
                    f => f is DownloadConfirm && sample.Requests.Contains("SampleApp.exe") && f.BeginInvoke(new Action(f.Close)) != null,
                    f => Sample.Answer(f, stop ? DialogResult.Yes : DialogResult.No),
                };
                if (!stop)
                {
                    // Only a continued download reaches the Completed form.
                    steps.Add(f => f is Completed && Sample.Click(f, "okButton"));
                }
                Assert.Equal(0, sample.Run("1", steps.ToArray()));
                if (stop)
                {
                    AssertInstallAt1000(sample);
                    // Stopping while SampleApp.exe is delayed means New.txt is never requested.
                    Assert.DoesNotContain("New.txt", sample.Requests);
                }
                else
                {
                    AssertInstallAt1001(sample);
                }
            }
        }

        [Fact]
        public void MappedExtensionsAreFetchedWithMapButExeFilesWithout()
        {
            using (var sample = new Sample())
            {
                string deployment = Path.Combine(sample.Server, "SampleApp.application");
                // Turns on mapFileExtensions in the deployment element.
                File.WriteAllText(deployment, File.ReadAllText(deployment).Replace("<deployment ", "<deployment mapFileExtensions=\"true\" "));
                foreach (string file in Directory.GetFiles(sample.AppFiles))
                {
                    // Every non-exe file gets .map appended, matching the names the updater will
                    // request.
                    if (!file.EndsWith(".exe"))
                    {
                        File.Move(file, file + ".map");
                    }
                }
                Assert.Equal(0, sample.Run("1",
                    f => f is DownloadConfirm && Sample.Click(f, "yesButton"),
                    f => f is Completed && Sample.Click(f, "okButton")));
                // The manifest is fetched with .map during the check and again last, while
                // SampleApp.exe is fetched without .map.
                Assert.Equal(new[] { "SampleApp.application", "SampleApp.exe.manifest.map", "SampleApp.exe", "New.txt.map", "SampleApp.exe.manifest.map" }, sample.Requests);
                Assert.Equal("1.0.0.1", sample.InstalledVersion());
                Assert.True(File.Exists(Path.Combine(sample.Install, "New.txt")));
            }
        }

        [Fact]
        public void WritePermissionCheckRequiresAnAbsolutePath()
        {
            // Assert.Throws matches the exact type, so a plain Exception must be thrown for a
            // relative path.
            Assert.Throws<Exception>(() => ProcessHelper.HasOperationPermission("sample"));
        }
    }
}
