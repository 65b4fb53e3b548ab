/*
 * Shows an update prompt and, once the user confirms, brings the application's files up to the
 * server manifest's versions. Confirming first stops running copies of the target executable, then
 * starts a background thread. That thread backs up the files listed in the local manifest and
 * compares both manifests to find missing or changed entries. It then downloads those entries one
 * at a time, blocking on a ManualResetEvent for each. When every download succeeds, it deletes
 * files the server no longer lists and opens the Completed form; otherwise it copies the backup
 * back and exits. FindNewVersionFile must run before CopyToAppFiles, CopyFile and ClearCacheFiles,
 * because it fills the backup folder path and both key lists they read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Net;
using System.Diagnostics;
using System.IO;
using AutoUpdater.AutoUpdateHelper;
using AutoUpdaterApp;
using System.Xml.Linq;
namespace AutoUpdater
{
    public class DownloadConfirm : Form
    {
        /// <summary>
        /// Worker thread running DownFileProcess; kept so FormClosing can abort it.
        /// </summary>
        Thread thread;
        /// <summary>
        /// WebClient for the file currently downloading; it is set only inside GetDownFile and
        /// nulled after each file, so FormClosing can cancel an active transfer.
        /// </summary>
        private WebClient client;
        /// <summary>
        /// True from the start of DownFileProcess until its download loop ends; FormClosing reads
        /// it to decide whether closing needs confirmation.
        /// </summary>
        private bool  _isdoingWork;
        /// <summary>
        /// Backup folder returned by BackupDownloadedFileWhenNotComplate, or null when nothing was
        /// backed up or the backup threw.
        /// </summary>
        private string _downloadcacheDictory;
        /// <summary>
        /// Every key in the server manifest plus the manifest name, minus the app name; CopyFile
        /// keeps any local file whose key appears here.
        /// </summary>
        private List<string> _downloadFileKeys;
        /// <summary>
        /// Keys from the local manifest that were backed up; CopyToAppFiles restores exactly these
        /// and CopyFile deletes those the server dropped.
        /// </summary>
        private List<string> _serverFileKeys;
        /// <summary>
        /// Signalled by the download completion handler, or by GetDownFile's catch block, to
        /// release the waiting worker thread.
        /// </summary>
        ManualResetEvent _syncEvent;
        public DownloadConfirm()
        {
            InitializeComponent();
        }


        private void yesButton_Click(object sender, EventArgs e)
        {
            // Only processes whose main module path equals the configured executable path are
            // returned, so same-named programs elsewhere are left alone.
            List<Process> killList = KillProcessOrNot();
            if (killList.Count > 0)
            {
                DialogResult result = MessageBox.Show("请先关闭" + " " + ConstStr.CurrentApplicationInfo.Name + "升级程序将自动关闭进程", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                if (result == DialogResult.Yes)
                {
                    foreach (Process item in killList)
                    {
                        try
                        {
                            // InvalidOperationException is ignored, which covers a process that
                            // has already exited between listing and killing.
                            item.Kill();
                        }
                        catch (InvalidOperationException)
                        {
                        }
                    }
                }
                else
                {
                    // Declining the prompt leaves the form open and starts no download.
                    return;
                }
            }
            thread = new Thread(new ThreadStart(DownFileProcess));
            // A background thread does not keep the process alive once the UI thread exits.
            thread.IsBackground = true;
            thread.Start();
        }
 
        /// <summary>
        /// Builds the full path by plain concatenation, so the match below only succeeds if
        /// AppBaseDirectory already ends with a separator.
        /// </summary>
        private List<Process> KillProcessOrNot()
        {
            List<Process> killList = new List<Process>();
            string name = ConstStr.CurrentApplicationInfo.AppFileName;
            string appPath = ConstStr.AppBaseDirectory + name;
            if (File.Exists(appPath))
            {
                // The process name is the file name up to its first dot, e.g. "App.exe" gives
                // "App".
                Process[] processes = Process.GetProcessesByName(name.Split('.')[0]);
                foreach (Process p in processes)
                {
                    try
                    {
                        // Reading MainModule can throw for processes this program cannot inspect;
                        // such processes are logged and skipped rather than killed.
                        string fullpath = p.MainModule.FileName;
                        Console.WriteLine("fullpath:"+ fullpath);
                        if (fullpath == appPath)
                        {
                            killList.Add(p);
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("KillProcessOrNot error:" + ex.Message);  
                    }
                }

            }
            return killList;
        }

        //下载文件
        private void DownFileProcess()
        {
            _isdoingWork = true;
            // Control changes must happen on the UI thread, hence Invoke from this worker thread.
            this.Invoke(new Action(() =>
            {
                this.yesButton.Enabled = this.noButton.Enabled = this.skipButton.Enabled = false;
                this.title_lb_3.Text = "正在更新...";
            }));
            var list = FindNewVersionFile();
            // The manifest file is always fetched and the updater's own executable never is;
            // FindNewVersionFile applies the same adjustment to its key list.
            list.Add(ConstStr.CurrentApplicationInfo.GetManifestName());
            list.Remove(ConstStr.GetAppName());
            var total = list.Count;
            var current = 0; 
            // Errors whose message equals this text exactly are counted and the loop continues;
            // any other error restores the backup and stops at that file.
            string msg_01 = "This remote name could not be resolved";//域名解析失败
            var clientDownFileErrorCount = 0;
            System.ComponentModel.AsyncCompletedEventArgs result = null;
            foreach (var item in list)
            {
                current++;
                this.UpdateFileLabel(current, total);
                // Blocks until this file finishes or fails; a null result (blank name) is treated
                // as success.
                result = GetDownFile(item);
                if (result != null && result.Error != null)
                {
                    if (msg_01.Equals(result.Error.Message))
                    {
                        clientDownFileErrorCount++;
                    }
                    else
                    {
                        // Restore is attempted before reporting so the app is left with its
                        // previous files; the backup folder is deleted only when the restore ran.
                        var downSuccess = CopyToAppFiles();
                        if (downSuccess)
                        {
                            ClearCacheFiles();
                        }

                        MessageBox.Show(string.Format("下载文件incerror\n \r\n* file:{0} \r\n* msg:{1} \r\n {2}", item, result.Error.Message,(downSuccess?"已还原文件":"")), "提示");
                        break;
                    }
                }

            }
            _isdoingWork = false;
            // Any name-resolution failure, even one among otherwise successful files, rolls
            // everything back and exits.
            if (clientDownFileErrorCount > 0)
            {
                if (CopyToAppFiles())
                {
                    ClearCacheFiles();
                }
                MessageBox.Show("远端资源不可用,推荐下载客户端作为更新工具完成更新", "远端解析错误");
                this.Invoke(new Action(() =>
                {
                    Application.Exit();
                }));
                return;

            }
            // Success requires that every item was attempted and that the last one did not fail.
            // For 5 items with a break at item 3, current is 3 and the else branch exits.
            if (total == current && (result == null || result.Error == null))
            {
                // CopyFile deletes obsolete files, and it runs only after every download has
                // succeeded.
                CopyFile();
                ClearCacheFiles();
                this.Invoke(new Action(() =>
                {
                    AutoUpdateCompleted();
                }
                ));
            }
            else
            {
                this.Invoke(new Action(() =>
                {
                    Application.Exit();
                }));
            }
        }

        //获取所有没下载的文件 
        private List<string> FindNewVersionFile()
        {
            // A key is queued when the local manifest lacks it, the file is missing on disk, or
            // the element text differs. Example: server "a.dll"="2", local "a.dll"="1" queues it.
            List<string> listtDowns = new List<string>();
            _downloadFileKeys = new List<string>();
            Dictionary<string, XElement> serverDependencys = XmlManifestHelper.GetDependencys(XmlManifestHelper.xServiceMRoot);
            Dictionary<string, XElement> serverFiles = XmlManifestHelper.GetFiles(XmlManifestHelper.xServiceMRoot);

            Dictionary<string, XElement> locDependencys = XmlManifestHelper.GetDependencys(XmlManifestHelper.xLocalMRoot);
            Dictionary<string, XElement> locFiles = XmlManifestHelper.GetFiles(XmlManifestHelper.xLocalMRoot);
            // The backup is taken before any download, from the local manifest's keys, so
            // CopyToAppFiles can later undo partial updates.
            _downloadcacheDictory = BackupDownloadedFileWhenNotComplate(locDependencys, locFiles);
            foreach (KeyValuePair<string, XElement> kv in serverDependencys)
            {
                string k = kv.Key;
                _downloadFileKeys.Add(k);
                string sv = kv.Value.Value;
                XElement xloc = locDependencys.ContainsKey(k) ? locDependencys[k] : null;
                if (xloc == null)
                {
                    listtDowns.Add(k);
                    continue;
                }

                if (!File.Exists(Path.Combine(ConstStr.AppBaseDirectory, k)) || sv != xloc.Value)
                {
                    listtDowns.Add(k);
                    continue;
                }
            }



            foreach (KeyValuePair<string, XElement> item in serverFiles)
            {
                string k = item.Key;
                _downloadFileKeys.Add(k);
                string sv = item.Value.Value;
                XElement xloc = locFiles.ContainsKey(k) ? locFiles[k] : null;
                if (xloc == null)
                {
                    listtDowns.Add(k);
                    continue;
                }
                if (!File.Exists(Path.Combine(ConstStr.AppBaseDirectory, k)) || sv != xloc.Value)
                {
                    listtDowns.Add(k);
                    continue;
                }
            }
            // List.Remove drops only the first occurrence of the app name.
            _downloadFileKeys.Add(ConstStr.CurrentApplicationInfo.GetManifestName());
            _downloadFileKeys.Remove(ConstStr.GetAppName());
            return listtDowns;
        }

        public void AutoUpdateCompleted()
        {
            // Detaching first stops the close below from raising frmUpdate_FormClosed, which would
            // exit the application before Completed is shown.
            UpdaterProgram.DownloadConfirmHandler.FormClosed -= frmUpdate_FormClosed;
            UpdaterProgram.DownloadConfirmHandler.Hide();
            UpdaterProgram.DownloadConfirmHandler.Close();
            UpdaterProgram.DownloadConfirmHandler.Dispose();
            UpdaterProgram.DownloadConfirmHandler = null;
            UpdaterProgram.CompletedHandler = new Completed();
            // Modal, so this call returns only when the Completed dialog closes.
            UpdaterProgram.CompletedHandler.ShowDialog();
        }

        #region 下载文件
        //下载文件
        private System.ComponentModel.AsyncCompletedEventArgs GetDownFile(string fileName)
        {
            System.ComponentModel.AsyncCompletedEventArgs result = null;
            // A blank name skips the download and returns null.
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new Action(() =>
                    {
                        // Names over 20 characters are cut, e.g. a 25-character name shows its
                        // first 20 plus "...".
                        this.DownFileLabel.Text  = fileName.Length > 20 ? fileName.Substring(0, 20) + "..." : fileName;
                    }));
                }
                _syncEvent = new ManualResetEvent(false);
                client = new WebClient();
                client.Proxy = null;
                client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                // The handler stores the completion args in the captured local and releases the
                // waiting thread.
                client.DownloadFileCompleted += new AsyncCompletedEventHandler(delegate(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
                {
                    result = e;
                    _syncEvent.Set();
                });
                _syncEvent.Reset();
                // With MapFileExtensions on, non-.exe files are requested with ".map" appended but
                // saved under the plain name. Example: "lib/a.dll" is fetched as "lib/a.dll.map"
                // and written to lib/a.dll.
                var mapString = ConstStr.CurrentApplicationInfo.MapFileExtensions ? (fileName.EndsWith(".exe") ? "" : ".map") : "";
                string _downpath = ConstStr.AutoCheckUpdateBaseUrl + ConstStr.CurrentApplicationInfo.GetCurrentDirectory() + fileName+ mapString;
                try
                {
                    string _savepath = Path.Combine(ConstStr.AppBaseDirectory, fileName);
                    string _saveDirectory = Path.GetDirectoryName(_savepath);
                    if (!Directory.Exists(_saveDirectory))
                    {
                        Directory.CreateDirectory(_saveDirectory);
                    }
                    // Missing subfolders are created first, so nested keys such as "lib/a.dll" can
                    // be saved.
                    client.DownloadFileAsync(new Uri(_downpath), _savepath);
                }
                catch (Exception ex)
                {
                    // Synchronous failures such as a malformed URI or a directory error become an
                    // error result, so the caller handles them like failed downloads.
                    result = new System.ComponentModel.AsyncCompletedEventArgs(ex, false, null);
                    _syncEvent.Set();
                }
                // The calling thread blocks here until either the completion handler or the catch
                // block above sets the event.
                _syncEvent.WaitOne();
                client.Dispose();
                client = null;
            }
            return result;
        }


        //保存当前的文件
        private string BackupDownloadedFileWhenNotComplate(Dictionary<string, XElement> dependencys,Dictionary<string, XElement> files)
        {
            try
            {
                // Returns null when both dictionaries are empty, and also on any exception;
                // CopyToAppFiles and ClearCacheFiles then do nothing.
                string childDir = null;
                _serverFileKeys = new List<string>();
                if (dependencys.Count > 0 || files.Count > 0)
                { 
                    childDir = ConstStr.AppBaseDirectory + @"\BackUpUpgrade\V" + ConstStr.LocalVersion.ToString() + @"\";
                    if (Directory.Exists(childDir))
                    {
                        // An earlier backup for the same local version is discarded so only this
                        // run's copies remain.
                        Directory.Delete(childDir, true);

                    }
                    Directory.CreateDirectory(childDir);

                    //拷贝升级的所有文件
                    string sourcePath = null;
                    string tartgetPath = null;
                 
                    foreach (var item in dependencys)
                    {
                        _serverFileKeys.Add(item.Key);
                    }

                    foreach (var item in files)
                    {
                        _serverFileKeys.Add(item.Key);
                    }
                    //忽略服务器返回空文件的时候还原程序防止将本地文件还原了
                    _serverFileKeys.Add(ConstStr.CurrentApplicationInfo.GetManifestName());
                    _serverFileKeys.Remove(ConstStr.GetAppName());
                    // Only files that exist are copied, but subfolders are created for every key;
                    // relative paths are kept so restoring can map each key back.
                    foreach (var item in _serverFileKeys)
                    {
                        sourcePath     = Path.Combine(ConstStr.AppBaseDirectory, item);
                        tartgetPath    = Path.Combine(childDir, item);
                        //check dir if not root
                        var parentDir = Path.GetDirectoryName(tartgetPath);
                        if (!Directory.Exists(parentDir))
                        {
                            Directory.CreateDirectory(parentDir);
                        }
                        if (File.Exists(sourcePath))
                        {
                            File.Copy(sourcePath, tartgetPath, true);
                        }
                    }
                    
                }
                return childDir;
            }
            catch (Exception)
            {

                return null;
            }

        }

        //还原备份文件到Appfile
        private bool CopyToAppFiles()
        {
            bool r = false;
            // Needs both a backup folder and a key list; otherwise nothing is copied and false is
            // returned.
            if(!string.IsNullOrWhiteSpace(_downloadcacheDictory)&&_serverFileKeys!=null)
            {
                string sourcePath = null;
                string tartgetPath = null;
                int count = 0;
                foreach (var item in _serverFileKeys)
                {
                    count++;
                    sourcePath = Path.Combine(_downloadcacheDictory, item);
                    tartgetPath = Path.Combine(ConstStr.AppBaseDirectory, item);
                    var parentPath = Path.GetDirectoryName(tartgetPath);
                    if (!Directory.Exists(parentPath))
                    {
                        Directory.CreateDirectory(parentPath);
                    }
                    // Keys without a backup copy are skipped, leaving whatever file is now in the
                    // app folder. Exceptions from copying are not caught here.
                    if (File.Exists(sourcePath))
                    {
                        File.Copy(sourcePath, tartgetPath, true);
                    }
                }
                // Because count increments once per key, this is true whenever the list is
                // non-empty and the loop completes.
                r = (_serverFileKeys.Count != 0 && _serverFileKeys.Count == count);
            } 
            return r;

        }


        //清除临时文件
        private void ClearCacheFiles()
        {
            try
            {
                // Deletes the whole backup folder recursively; a failure is shown to the user but
                // not rethrown.
                if (!string.IsNullOrWhiteSpace(_downloadcacheDictory) && Directory.Exists(_downloadcacheDictory))
                {
                    Directory.Delete(_downloadcacheDictory, true);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Deletes local files whose keys were backed up but are absent from the server manifest.
        /// Example: local "old.dll" with no server entry is deleted. Names ending in ".map" are
        /// kept.
        /// </summary>
        private void CopyFile()
        {

            if (_serverFileKeys!= null
                && _serverFileKeys.Count > 0
                && _downloadFileKeys!=null)
            {
                string mapFileExtension = ".map";
                foreach (string ss in _serverFileKeys)
                {
                    if (!_downloadFileKeys.Contains(ss))
                    {
                        // The path is built by concatenation, so AppBaseDirectory must end with a
                        // separator here as well.
                        string fileName = ConstStr.AppBaseDirectory + ss;
                        if (!ss.EndsWith(mapFileExtension))
                        {
                            if(File.Exists(fileName))
                            {
                                try
                                {
                                    File.Delete(fileName);
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message);
                                }
                            }
                        }
                    }
                }
            }
        }

        //单个文件下载进度
        private void UpdateProgressLabel(int current, int total)
        {
            try
            {
                // Called from the WebClient progress event; off the UI thread it re-enters itself
                // through Invoke. Exceptions from the bar are swallowed.
                if (fileProgressBar.InvokeRequired)
                {
                    this.Invoke(new Action(() =>
                    {
                        UpdateProgressLabel(current, total);
                    }));
                }
                else
                {
                    fileProgressBar.Value = current;
                    fileProgressBar.Maximum = total;
                    progressLabel.Text = current + "/" + total;
                }
            }
            catch (Exception)
            {
            }
        }

        //文件总数进度
        private void UpdateFileLabel(int current, int total)
        {
            // Shows which file out of how many is being processed, e.g. "3/5", marshalling to the
            // UI thread the same way as UpdateProgressLabel.
            try
            {
                if (fileProgressBar.InvokeRequired)
                {
                    this.Invoke(new Action(() =>
                    {
                        UpdateFileLabel(current, total);
                    }));
                }
                else
                {
                    totalProgressBar.Value = current;
                    totalProgressBar.Maximum = total;
                    fileCountLabel.Text = current + "/" + total;
                }
            }
            catch (Exception)
            {
            }
        }

        private void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // ProgressPercentage runs 0–100, so the per-file bar uses a fixed maximum of 100.
            UpdateProgressLabel(e.ProgressPercentage, 100);
        }
        #endregion


        #region 系统SkipVersion相关
        /// <summary>
        /// Unlike SkipButton_Click, writes nothing to the skip file before calling
        /// ProcessHelper.StartSkipMain and exiting.
        /// </summary>
        private void noButton_Click(object sender, EventArgs e)
        { 
            ProcessHelper.StartSkipMain();
            Application.Exit();
        }

        /// <summary>
        /// Saves the server version as the text of the XAttributeSkipName element, reusing the root
        /// element if it has that name and creating the file if absent. Without a server version it
        /// only shows a message and stays open.
        /// </summary>
        private void SkipButton_Click(object sender, EventArgs e)
        {
            if (ConstStr.ServiceVersion != null)
            {
                XDocument document = null;
                XElement xv = null;
                if (File.Exists(ConstStr.XSkipFilePath))
                {
                    document = XmlHelper.LoadFile(ConstStr.XSkipFilePath);
                    xv = document.Element(ConstStr.XAttributeSkipName);
                    if (xv == null)
                    {
                        xv = new XElement(ConstStr.XAttributeSkipName);
                        document.Add(xv);
                    }

                }
                else
                {
                    document = new XDocument();
                    xv = new XElement(ConstStr.XAttributeSkipName);
                    document.Add(xv);

                }
                xv.Value = ConstStr.ServiceVersion.ToString();
                document.Save(ConstStr.XSkipFilePath);
                //重启应用程序
                ProcessHelper.StartSkipMain();
                //退出自动更新程序
                Application.Exit();
            }
            else
            {

                MessageBox.Show("没有获取到服务器版本，请检查更新文件", "提示");
            }
        }
        #endregion


        #region icon 文本点击

        /// <summary>
        /// Adds the application name to the window title when application info is available.
        /// </summary>
        private void frmUpdate_Load(object sender, EventArgs e)
        {
            if (ConstStr.CurrentApplicationInfo != null)
            {
                this.Text = "系统更新-" + ConstStr.CurrentApplicationInfo.Name;
            }

        }

        //关闭进程
        private void frmUpdate_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing this form ends the whole updater, unless AutoUpdateCompleted detached this
            // handler first.
            Application.ExitThread();
            Application.Exit();
        }

        #endregion

        #region 退出判断 DownWorking
        /// <summary>
        /// Closing asks for confirmation only while downloads run; declining sets e.Cancel and
        /// keeps the form open.
        /// </summary>
        private void frmUpdate_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_isdoingWork)
            {
                DialogResult result = MessageBox.Show("正在下载数据，您确定关闭更新程序吗？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                if (result == DialogResult.Yes)
                {
                    //强制关闭
                    if (thread != null && thread.IsAlive)
                    {
                        // The worker is aborted before the client is cancelled, so no further
                        // files start.
                        thread.Abort();
                    }
                    if (client != null)
                    {
                        client.CancelAsync();
                        // Waits for the cancelled transfer's completion event before disposing the
                        // client.
                        _syncEvent.WaitOne();
                        client.Dispose();
                    }
                    //回调文件
                    CopyToAppFiles();
                    return;
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }
        #endregion 

        #region 窗体设计器生成的代码
        private IContainer components;
        private Panel progressPanel;
        private Label speed_lb;
        private Button noButton;
        private PictureBox logoPictureBox;
        private Label title_lb_3;
        private Label title_lb_1;
        private Panel headerPanel;
        private Splitter bottomSplitter;
        private Splitter topSplitter;
        private Panel buttonPanel;
        private Label downloadingTitleLabel;
        private ProgressBar fileProgressBar;
        private Label fileProgressTitleLabel;
        private ProgressBar totalProgressBar;
        private Label totalProgressTitleLabel;
        private Label DownFileLabel;
        private Button yesButton;
        private Label progressLabel;
        private Label fileCountLabel;
        private Button skipButton;

        /// <summary>
        /// Disposes the designer's component container before the base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed-size layout: header, a progress panel with per-file and overall bars,
        /// and the confirm, cancel and skip buttons. It also wires the button, Load, FormClosing
        /// and FormClosed handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DownloadConfirm));
            this.progressPanel = new Panel();
            this.fileCountLabel = new Label();
            this.progressLabel = new Label();
            this.DownFileLabel = new Label();
            this.totalProgressTitleLabel = new Label();
            this.totalProgressBar = new ProgressBar();
            this.fileProgressTitleLabel = new Label();
            this.fileProgressBar = new ProgressBar();
            this.downloadingTitleLabel = new Label();
            this.speed_lb = new Label();
            this.noButton = new Button();
            this.title_lb_3 = new Label();
            this.title_lb_1 = new Label();
            this.headerPanel = new Panel();
            this.logoPictureBox = new PictureBox();
            this.bottomSplitter = new Splitter();
            this.topSplitter = new Splitter();
            this.buttonPanel = new Panel();
            this.skipButton = new Button();
            this.yesButton = new Button();
            this.progressPanel.SuspendLayout();
            this.headerPanel.SuspendLayout();
            ((ISupportInitialize)this.logoPictureBox).BeginInit();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressPanel
            // 
            this.progressPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.progressPanel.Controls.Add(this.fileCountLabel);
            this.progressPanel.Controls.Add(this.progressLabel);
            this.progressPanel.Controls.Add(this.DownFileLabel);
            this.progressPanel.Controls.Add(this.totalProgressTitleLabel);
            this.progressPanel.Controls.Add(this.totalProgressBar);
            this.progressPanel.Controls.Add(this.fileProgressTitleLabel);
            this.progressPanel.Controls.Add(this.fileProgressBar);
            this.progressPanel.Controls.Add(this.downloadingTitleLabel);
            this.progressPanel.Controls.Add(this.speed_lb);
            this.progressPanel.Location = new Point(0, 78);
            this.progressPanel.Name = "progressPanel";
            this.progressPanel.Size = new Size(506, 64);
            this.progressPanel.TabIndex = 10;
            // 
            // fileCountLabel
            // 
            this.fileCountLabel.AutoSize = true;
            this.fileCountLabel.Location = new Point(462, 36);
            this.fileCountLabel.Name = "fileCountLabel";
            this.fileCountLabel.Size = new Size(35, 12);
            this.fileCountLabel.TabIndex = 12;
            this.fileCountLabel.Text = "0/0";
            // 
            // progressLabel
            // 
            this.progressLabel.AutoSize = true;
            this.progressLabel.Location = new Point(462, 13);
            this.progressLabel.Name = "progressLabel";
            this.progressLabel.Size = new Size(35, 12);
            this.progressLabel.TabIndex = 11;
            this.progressLabel.Text = "0/0";
            // 
            // DownFileLabel
            // 
            this.DownFileLabel.AutoSize = true;
            this.DownFileLabel.Location = new Point(76, 13);
            this.DownFileLabel.Name = "DownFileLabel";
            this.DownFileLabel.Size = new Size(77, 12);
            this.DownFileLabel.TabIndex = 10;
            this.DownFileLabel.Text = "...";
            // 
            // totalProgressTitleLabel
            // 
            this.totalProgressTitleLabel.AutoSize = true;
            this.totalProgressTitleLabel.Location = new Point(218, 36);
            this.totalProgressTitleLabel.Name = "totalProgressTitleLabel";
            this.totalProgressTitleLabel.Size = new Size(47, 12);
            this.totalProgressTitleLabel.TabIndex = 9;
            this.totalProgressTitleLabel.Text = "总进度:";
            // 
            // totalProgressBar
            // 
            this.totalProgressBar.Location = new Point(267, 38);
            this.totalProgressBar.Name = "totalProgressBar";
            this.totalProgressBar.Size = new Size(188, 10);
            this.totalProgressBar.Step = 1;
            this.totalProgressBar.TabIndex = 8;
            // 
            // fileProgressTitleLabel
            // 
            this.fileProgressTitleLabel.AutoSize = true;
            this.fileProgressTitleLabel.Location = new Point(230, 13);
            this.fileProgressTitleLabel.Name = "fileProgressTitleLabel";
            this.fileProgressTitleLabel.Size = new Size(35, 12);
            this.fileProgressTitleLabel.TabIndex = 7;
            this.fileProgressTitleLabel.Text = "进度:";
            // 
            // fileProgressBar
            // 
            this.fileProgressBar.Location = new Point(267, 14);
            this.fileProgressBar.Name = "fileProgressBar";
            this.fileProgressBar.Size = new Size(188, 10);
            this.fileProgressBar.Step = 1;
            this.fileProgressBar.TabIndex = 6;
            // 
            // downloadingTitleLabel
            // 
            this.downloadingTitleLabel.AutoSize = true;
            this.downloadingTitleLabel.Location = new Point(32, 13);
            this.downloadingTitleLabel.Name = "downloadingTitleLabel";
            this.downloadingTitleLabel.Size = new Size(47, 12);
            this.downloadingTitleLabel.TabIndex = 0;
            this.downloadingTitleLabel.Text = "正在下载:";
            // 
            // speed_lb
            // 
            this.speed_lb.AutoSize = true;
            this.speed_lb.Location = new Point(21, 34);
            this.speed_lb.Name = "speed_lb";
            this.speed_lb.Size = new Size(119, 12);
            this.speed_lb.TabIndex = 0;
            this.speed_lb.Text = "";
            // 
            // noButton
            // 
            this.noButton.DialogResult = DialogResult.Cancel;
            this.noButton.Location = new Point(308, 12);
            this.noButton.Name = "noButton";
            this.noButton.Size = new Size(83, 23);
            this.noButton.TabIndex = 1;
            this.noButton.Text = "取消";
            this.noButton.UseVisualStyleBackColor = true;
            this.noButton.Click += new EventHandler(this.noButton_Click);
            // 
            // title_lb_3
            // 
            this.title_lb_3.AutoSize = true;
            this.title_lb_3.Location = new Point(36, 39);
            this.title_lb_3.Name = "title_lb_3";
            this.title_lb_3.Size = new Size(257, 12);
            this.title_lb_3.TabIndex = 3;
            this.title_lb_3.Text = "发现新版本，是否立即更新？";
            // 
            // title_lb_1
            // 
            this.title_lb_1.AutoSize = true;
            this.title_lb_1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)134);
            this.title_lb_1.Location = new Point(11, 9);
            this.title_lb_1.Name = "title_lb_1";
            this.title_lb_1.Size = new Size(85, 13);
            this.title_lb_1.TabIndex = 2;
            this.title_lb_1.Text = "系统更新";
            // 
            // headerPanel
            // 
            this.headerPanel.BackColor = SystemColors.ButtonHighlight;
            this.headerPanel.Controls.Add(this.logoPictureBox);
            this.headerPanel.Controls.Add(this.title_lb_3);
            this.headerPanel.Controls.Add(this.title_lb_1);
            this.headerPanel.Dock = DockStyle.Top;
            this.headerPanel.Location = new Point(0, 2);
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Size = new Size(506, 77);
            this.headerPanel.TabIndex = 9;
            // 
            // logoPictureBox
            // 
            this.logoPictureBox.Image = (Image)resources.GetObject("logoPictureBox.Image");
            this.logoPictureBox.Location = new Point(413, 8);
            this.logoPictureBox.Name = "logoPictureBox";
            this.logoPictureBox.Size = new Size(79, 55);
            this.logoPictureBox.TabIndex = 4;
            this.logoPictureBox.TabStop = false;
            // 
            // bottomSplitter
            // 
            this.bottomSplitter.BackColor = SystemColors.InactiveBorder;
            this.bottomSplitter.Dock = DockStyle.Bottom;
            this.bottomSplitter.Location = new Point(0, 142);
            this.bottomSplitter.Name = "bottomSplitter";
            this.bottomSplitter.Size = new Size(506, 2);
            this.bottomSplitter.TabIndex = 13;
            this.bottomSplitter.TabStop = false;
            // 
            // topSplitter
            // 
            this.topSplitter.BackColor = SystemColors.InactiveBorder;
            this.topSplitter.Dock = DockStyle.Top;
            this.topSplitter.Location = new Point(0, 0);
            this.topSplitter.Name = "topSplitter";
            this.topSplitter.Size = new Size(506, 2);
            this.topSplitter.TabIndex = 12;
            this.topSplitter.TabStop = false;
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.skipButton);
            this.buttonPanel.Controls.Add(this.yesButton);
            this.buttonPanel.Controls.Add(this.noButton);
            this.buttonPanel.Dock = DockStyle.Bottom;
            this.buttonPanel.Location = new Point(0, 144);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new Size(506, 44);
            this.buttonPanel.TabIndex = 11;
            // 
            // skipButton
            // 
            this.skipButton.DialogResult = DialogResult.Cancel;
            this.skipButton.Location = new Point(406, 12);
            this.skipButton.Name = "skipButton";
            this.skipButton.Size = new Size(83, 23);
            this.skipButton.TabIndex = 2;
            this.skipButton.Text = "跳过";
            this.skipButton.UseVisualStyleBackColor = true;
            this.skipButton.Click += new EventHandler(this.SkipButton_Click);
            // 
            // yesButton
            // 
            this.yesButton.Location = new Point(215, 12);
            this.yesButton.Name = "yesButton";
            this.yesButton.Size = new Size(75, 23);
            this.yesButton.TabIndex = 0;
            this.yesButton.Text = "确定";
            this.yesButton.UseVisualStyleBackColor = true;
            this.yesButton.Click += new EventHandler(this.yesButton_Click);
            // 
            // DownloadConfirm
            // 
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(506, 188);
            this.Controls.Add(this.progressPanel);
            this.Controls.Add(this.headerPanel);
            this.Controls.Add(this.bottomSplitter);
            this.Controls.Add(this.topSplitter);
            this.Controls.Add(this.buttonPanel);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MaximumSize = new Size(522, 227);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(522, 227);
            this.Name = "DownloadConfirm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "系统更新";
            this.FormClosing += new FormClosingEventHandler(this.frmUpdate_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.frmUpdate_FormClosed);
            this.Load += new EventHandler(this.frmUpdate_Load);
            this.progressPanel.ResumeLayout(false);
            this.progressPanel.PerformLayout();
            this.headerPanel.ResumeLayout(false);
            this.headerPanel.PerformLayout();
            ((ISupportInitialize)this.logoPictureBox).EndInit();
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
