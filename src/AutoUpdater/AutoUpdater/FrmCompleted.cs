/*
 * Reports a finished update and hands control back to the updated program. Load shows
 * ConstStr.ServiceVersion, which CheckUpdate set earlier. However the dialog is closed, the
 * FormClosed handler starts the main program and then ends the application's message loops.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AutoUpdater.AutoUpdateHelper;
using AutoUpdater.Properties;
namespace AutoUpdater
{
    public class Completed : Form
    {
        public Completed()
        {
            InitializeComponent();
        }

        private void frmCompleted_Load(object sender, EventArgs e)
        {
            // ServiceVersion is the server version that CheckUpdate parsed, so the label names the
            // version just installed.
            this.version_lb.Text = "已更新到版本 " + ConstStr.ServiceVersion;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        //启动程序并关闭进程
        private void frmCompleted_FormClosed(object sender, FormClosedEventArgs e)
        {
            // FormClosed fires for OK and for any other way the dialog closes, so the program
            // restarts in every case.
            ProcessHelper.StartMain();
            Application.ExitThread();
            Application.Exit();
        }

        #region 窗体设计器生成的代码
        private IContainer components;
        private Panel headerPanel;
        private PictureBox logoPictureBox;
        private Label title_lb_1;
        private Label version_lb;
        private Button okButton;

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
            this.headerPanel = new Panel();
            this.logoPictureBox = new PictureBox();
            this.title_lb_1 = new Label();
            this.version_lb = new Label();
            this.okButton = new Button();
            this.headerPanel.SuspendLayout();
            ((ISupportInitialize)this.logoPictureBox).BeginInit();
            this.SuspendLayout();
            // 
            // headerPanel
            // 
            this.headerPanel.BackColor = SystemColors.ButtonHighlight;
            this.headerPanel.Controls.Add(this.logoPictureBox);
            this.headerPanel.Controls.Add(this.version_lb);
            this.headerPanel.Controls.Add(this.title_lb_1);
            this.headerPanel.Dock = DockStyle.Top;
            this.headerPanel.Location = new Point(0, 0);
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Size = new Size(376, 77);
            this.headerPanel.TabIndex = 1;
            // 
            // logoPictureBox
            // 
            this.logoPictureBox.Image = Resources.GetIcon();
            this.logoPictureBox.Location = new Point(285, 8);
            this.logoPictureBox.Name = "logoPictureBox";
            this.logoPictureBox.Size = new Size(79, 55);
            this.logoPictureBox.TabIndex = 2;
            this.logoPictureBox.TabStop = false;
            // 
            // title_lb_1
            // 
            this.title_lb_1.AutoSize = true;
            this.title_lb_1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)134);
            this.title_lb_1.Location = new Point(11, 9);
            this.title_lb_1.Name = "title_lb_1";
            this.title_lb_1.Size = new Size(85, 13);
            this.title_lb_1.TabIndex = 0;
            this.title_lb_1.Text = "更新完成";
            // 
            // version_lb
            // 
            this.version_lb.AutoSize = true;
            this.version_lb.Location = new Point(36, 39);
            this.version_lb.Name = "version_lb";
            this.version_lb.Size = new Size(200, 12);
            this.version_lb.TabIndex = 1;
            this.version_lb.Text = "";
            // 
            // okButton
            // 
            this.okButton.Location = new Point(281, 92);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(83, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "确定";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // Completed
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(376, 127);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.headerPanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Completed";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "系统更新";
            this.FormClosed += new FormClosedEventHandler(this.frmCompleted_FormClosed);
            this.Load += new EventHandler(this.frmCompleted_Load);
            this.headerPanel.ResumeLayout(false);
            this.headerPanel.PerformLayout();
            ((ISupportInitialize)this.logoPictureBox).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
