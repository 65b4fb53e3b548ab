/*
 * Decides at start-up whether an update is needed, once the form is first shown. The remote
 * deployment description is loaded into ConstStr.CurrentApplicationInfo, and the server manifest
 * and the local manifest are loaded into XmlManifestHelper's static roots. The two versions are
 * then compared, and the program is either started directly, started as a skipped version, or
 * handed to a DownloadConfirm form. Later forms read these shared statics, including
 * ConstStr.ServiceVersion.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AutoUpdater.AutoUpdateHelper;
using AutoUpdaterApp;
namespace AutoUpdater
{
    public class CheckUpdate : Form
    {
        public CheckUpdate()
        {
            InitializeComponent();
        }

        //检查更新
        private void frmCheckUpdate_Shown(object sender, EventArgs e)
        {
            ConstStr.CurrentApplicationInfo = ApplicationInfo.Load(XmlHelper.RemoteLoad(ConstStr.AutoCheckUpdateUrl));
            ApplicationInfo info = ConstStr.CurrentApplicationInfo;
            // A null description ends the updater with exit code 1; the test that points at a port
            // with no listener expects exactly that code.
            if (info == null)
            {
                ConstStr.ExitCode = 1;
                this.Close();
                return;
            }
            // With mapFileExtensions set on the deployment, the manifest is fetched as, for
            // example, SampleApp.exe.manifest.map.
            var mapString = info.MapFileExtensions ? ".map" : "";
            XmlManifestHelper.xServiceMRoot = XmlHelper.RemoteLoad(ConstStr.AutoCheckUpdateBaseUrl + info.GetCurrentDirectory() + info.GetManifestName() + mapString);
            string localManifest = ConstStr.AppBaseDirectory + info.GetManifestName();
            XmlManifestHelper.xLocalMRoot = File.Exists(localManifest) ? XmlHelper.LoadFile(localManifest) : null;
            ConstStr.ServiceVersion = new Version(info.Version);
            ConstStr.LocalVersion = XmlManifestHelper.xLocalMRoot == null ? new Version(0, 0, 0, 0) : new Version(XmlManifestHelper.GetVersion(XmlManifestHelper.xLocalMRoot));
            // Equal versions count as up to date, so only a strictly newer server version goes on
            // to the skip check.
            if (ConstStr.ServiceVersion <= ConstStr.LocalVersion)
            {
                ProcessHelper.StartMain();
                this.Close();
                return;
            }
            if (ConstStr.ServiceVersion.ToString() == XmlManifestHelper.GetSkipVersion())
            {
                ProcessHelper.StartSkipMain();
                this.Close();
                return;
            }
            // The form is hidden rather than closed. DownloadConfirmHandler is set only on this
            // path, which lets the tests assert it stays null when nothing is offered.
            this.Hide();
            UpdaterProgram.DownloadConfirmHandler = new DownloadConfirm();
            UpdaterProgram.DownloadConfirmHandler.Show();
        }

        #region 窗体设计器生成的代码
        private IContainer components;
        private Label checkingLabel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.checkingLabel = new Label();
            this.SuspendLayout();
            // 
            // checkingLabel
            // 
            this.checkingLabel.AutoSize = true;
            this.checkingLabel.Location = new Point(32, 24);
            this.checkingLabel.Name = "checkingLabel";
            this.checkingLabel.Size = new Size(101, 12);
            this.checkingLabel.TabIndex = 0;
            this.checkingLabel.Text = "正在检查更新...";
            // 
            // CheckUpdate
            // 
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(264, 60);
            this.Controls.Add(this.checkingLabel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CheckUpdate";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "系统更新";
            this.Shown += new EventHandler(this.frmCheckUpdate_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
