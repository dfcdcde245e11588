/*
 * A WinForms panel that sets up and runs a dead-link check crawl on a background worker. When A19
 * is set, the constructor first validates a licence token; only if that passes does it fill the
 * URL and hand the controls to CrawlSettingsBinder, with BtnClick as the download callback.
 * BtnClick validates the inputs, builds a CrawlRequest through Gst and starts Bgw. Bgw_DoWork runs
 * the crawl and reports steps to Bgw_ProgressChanged on the UI thread. Bgw_RunWorkerCompleted then
 * reads the static Flag to choose between the success and failure output, and stops the static
 * timer Tm, which BtnClick creates.
 */
using DwrUtility;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Tool.Common;
using Tool.Handler;
using Tool.Models;
using JWT;
using JWT.Serializers;

namespace Tool.MainForm
{
    [ToolboxItem(false)]
    internal class DeadLinkPanel : UserControl
    {
        /// <summary>
        /// The same mode value goes to the binder, GetConfig, ReportStart and BackgroundRunner, so
        /// all four handle this panel as one crawl type.
        /// </summary>
        private const DownloadMode Dt = DownloadMode.CheckDeadLinks;

        private IContainer components;
        private GroupBox groupBox1;
        private Label label1;
        private TextBox tbDomain;
        private Label label2;
        private TextBox tbExpUrl;
        private Label label3;
        private TextBox tbCookie;
        private Label label5;
        private TextBox tbUserAgent;
        private Button btnDl;
        private BackgroundWorker Bgw;
        private TextBox txtMsg;
        private GroupBox gbd;
        private Button bntBack;
        private ComboBox cbSimulation;
        private Label label6;
        private TextBox tbUrl;
        private ProgressBar pgb1;
        private Label lbTime;
        private Label label4;
        private TextBox tbInclude;
        private Label label8;
        private TextBox tbDepth;
        private TextBox tbPn;
        private Label label9;
        private GroupBox groupBox2;
        private Label label12;
        private ComboBox cbTo;
        private Label label13;
        private Button btnCu;
        private Label label15;
        private TextBox txtPath;
        private Button btnFoeld;

        /// <summary>
        /// Static, so shared by every instance of this panel; the constructor resets Flag.
        /// </summary>
        private static ElapsedTimer Tm { get; set; }

        /// <summary>
        /// The worker thread writes this and RunWorkerCompleted reads it. The constructor resets it
        /// only when it gets past the licence check.
        /// </summary>
        private static bool Flag { get; set; }

        internal DeadLinkPanel(string url)
        {
            InitializeComponent();

            if (AppState.A19)
            {
                // Returns early after logging, with the same unbound result as a failed licence
                // check.
                if (AppState.A15)
                {
                    Logger.Log(LogMessages.Pg, null);
                    return;
                }

                var cn = new TokenRequest { McId = AppState.A7, Ticks = AppState.A11 };
                var kls = AppState.A8;
                // The index constants below pick entries by their position in this sorted list, so
                // the result depends on the ToSqlGuid ordering, not on the stored order.
                var list = AppState.A9.OrderBy(p => p.Id.ToSqlGuid()).ToList();
                var a = list[IndexConstants.T].A;
                var key = kls[IndexConstants.Y + IndexConstants.P] + list[IndexConstants.O].B;
                // Decodes token a with the composed key into a LicenseToken, which is compared
                // with the TokenRequest built above.
                var md = new TokenDecoder(new JsonNetSerializer(), new JwtBase64UrlEncoder()).GetModel<LicenseToken>(a, key);
                // The licence is accepted only if it names this machine and its end ticks are
                // later than the stored ticks. Otherwise the constructor returns before the
                // settings are bound, leaving a panel whose controls do nothing.
                if (!(md.McId == cn.McId && md.End > cn.Ticks))
                {
                    Logger.Log(LogMessages.Gc, null);
                    return;
                }
            }

            tbUrl.Text = url;

            Flag = false;

            // BtnClick is passed as OnDownload. Nothing in this class attaches a Click handler to
            // btnDl directly.
            CrawlSettingsBinder.Bind(Dt, new CrawlSettingsPanel(this, tbUrl)
            {
                BtnBack = bntBack,
                BackControl = () => new Sdl(),
                Domain = tbDomain,
                Include = tbInclude,
                ExpUrl = tbExpUrl,
                Depth = tbDepth,
                PageNumber = tbPn,
                Cookie = tbCookie,
                Simulation = cbSimulation,
                UserAgent = tbUserAgent,
                ToChoice = cbTo,
                DirPath = txtPath,
                BtnCu = btnCu,
                BtnFoled = btnFoeld,
                BtnDl = btnDl,
                OnDownload = BtnClick,
                MainProgress = pgb1
            });
        }

        /// <summary>
        /// Called through the binder for both start and stop. Each failed check shows a message or
        /// moves focus and returns, so nothing starts until every check passes.
        /// </summary>
        private void BtnClick()
        {
            string dir = txtPath.Text.Trim();
            if (dir.IsWhiteSpace())
            {
                UiHelper.Message(ParentForm, DownloadPanelMessages.Is, 1000);
                txtPath.Focus();
                return;
            }

            // A failed CreateDirectory, for example on an invalid or inaccessible path, is
            // reported and focus returns to the path box.
            if (!Directory.Exists(dir))
            {
                try
                {
                    Directory.CreateDirectory(dir);
                }
                catch (Exception)
                {
                    UiHelper.Message(ParentForm, DownloadPanelMessages.Ph, 1000);
                    txtPath.Focus();
                    return;
                }
            }

            // The button text doubles as the run state: the start text launches a crawl, and any
            // other text means a crawl is running and this click cancels it.
            if (btnDl.Text == ButtonTexts.Hv)
            {
                // An empty domain is filled from the URL's host and the click ends so the value
                // can be reviewed; the next click proceeds.
                if (string.IsNullOrWhiteSpace(tbDomain.Text))
                {
                    var uri = new Uri(tbUrl.Text.Trim());
                    tbDomain.Text = uri.Host;
                    tbDomain.Focus();
                    return;
                }

                try
                {
                    // Depth and page count must parse to positive integers. Empty, non-numeric or
                    // overflowing text is caught and focus moves to the field.
                    if (int.Parse(tbDepth.Text.Trim()) <= 0)
                    {
                        tbDepth.Focus();
                        return;
                    }
                }
                catch (Exception)
                {
                    tbDepth.Focus();
                    return;
                }

                try
                {
                    if (int.Parse(tbPn.Text.Trim()) <= 0)
                    {
                        tbPn.Focus();
                        return;
                    }
                }
                catch (Exception)
                {
                    tbPn.Focus();
                    return;
                }

                // The timeout only has to parse, so zero or negative values pass. On failure it is
                // reset to the default.
                try { int.Parse(cbTo.Text); }
                catch (Exception)
                {
                    cbTo.Text = DefaultValues.Xr;
                    cbTo.Focus();
                    return;
                }

                // Built only after validation, so the request holds the checked field values.
                var model = Gst();
                // Copied into shared state before the worker starts so other code can read them
                // during the run.
                AppState.A13 = model.A9;
                AppState.A14 = model.A11;

                // The button text changes right after this call, so a second click takes the
                // cancel branch instead of starting the busy worker again.
                Bgw.RunWorkerAsync(model);

                btnDl.Text = ButtonTexts.Qv;
                btnDl.Font = new Font(FontFamily.GenericSansSerif, 10.5F);
                bntBack.Enabled = false;
                // Created here and stopped in RunWorkerCompleted, which depends on this
                // assignment.
                Tm = new ElapsedTimer(lbTime);

                // If A1 is empty, FirstOrDefault passes null.
                new CrawlHandler().ReportStart(model.A1.FirstOrDefault(), (int)Dt);
            }
            else
            {
                // Cancellation goes through a shared flag; disabling the button stops repeated
                // requests.
                AppSettings.E1 = true;
                btnDl.Enabled = false;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. The CrawlRequest given to RunWorkerAsync comes back as
        /// p.Argument.
        /// </summary>
        private void Bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundRunner.Run(p =>
            {
                var a = (CrawlRequest)p.Argument;
                // Called outside the try, so an exception here skips both the catch and Pl.
                JobPreparer.Scs(a);
                try
                {
                    var sucess = CrawlWorker.B(a.A1, (msg, step) =>
                    {
                        // WorkerReportsProgress is enabled, so step becomes ProgressPercentage and
                        // msg becomes UserState in the UI-thread handler.
                        Bgw.ReportProgress(step, msg);
                    });
                    // Set only when B returns; an exception leaves Flag unchanged.
                    Flag = sucess;
                }
                catch (Exception ex)
                {
                    Logger.Log(LogMessages.Wb, ex);
                }

                // Runs whether or not the crawl threw.
                CrawlWorker.Pl(a);
            }, e, Dt);
        }

        private void Bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The cast assumes every report carries a ProgressMessage. A null UserState (or a null
            // e) becomes null and is ignored.
            var msg = (ProgressMessage)e?.UserState;

            if (msg is null)
            {
                return;
            }

            // Type 1 messages only update the display and never move the progress bar.
            if (msg.Type == 1)
            {
                DisplayHelper.SetVal(msg.Progress);
            }
            else
            {
                var step = e.ProgressPercentage;

                // Maps step 1–5 to 10, 30, 50, 70, 90 (step × 20 − 10), so the bar always stops
                // short of the 100 set on completion. A step above 5 would exceed the default
                // Maximum of 100 and the setter would throw.
                pgb1.Value = step == 0 ? 0 : step * 20 - 10;
                // Only messages other than type 1 replace the status text.
                txtMsg.Text = msg.Message;

                // From step 2 on, the stop button is disabled, so a cancel can only be requested
                // during the first step.
                if (step >= 2)
                {
                    btnDl.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread after DoWork returns or throws.
        /// </summary>
        private void Bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The start button stays disabled after completion, so a new run needs a new panel via
            // Back.
            btnDl.Enabled = false;
            bntBack.Enabled = true;
            // Sets the bar to 100 whatever the last step was, including after a failure.
            pgb1.Value = 100;
            Tm.Stop();

            if (Flag)
            {
                // Expects Wp to hold at least two '|'-separated parts.
                var vs = ButtonTexts.Wp.Split('|');
                var saveDir = SaveLocation.GetSaveDirPath();

                // Joins the first part, a newline, then the second part followed by the directory.
                // For example, parts "A|B" give "A", newline, "B" plus the path.
                txtMsg.Text = vs[0] + Environment.NewLine + vs[1] + saveDir;

                if (Directory.Exists(saveDir))
                {
                    ProcessLauncher.Ps(saveDir);

                    // Joined with a forward slash; the file is opened only if it exists inside the
                    // save directory.
                    var path = saveDir + "/" + DefaultFileNames.So;
                    if (File.Exists(path))
                    {
                        ProcessLauncher.Ps(path);
                    }
                }
            }
            else
            {
                // Shown when Flag is false, including when the crawl threw or B returned false.
                txtMsg.Text = DownloadPanelMessages.Ep;
            }

            // Runs on both success and failure.
            StartupCheck.ProcessSelectedFile(ProcessLauncher.Ps);

            CompletionHandler.Act();
        }

        /// <summary>
        /// Passes the same input controls as the constructor's binding, without the buttons or
        /// callback, so the settings are read back from the current UI state.
        /// </summary>
        private CrawlRequest Gst()
        {
            return CrawlSettingsBinder.GetConfig(Dt, new CrawlSettingsPanel(this, tbUrl)
            {
                Domain = tbDomain,
                Include = tbInclude,
                ExpUrl = tbExpUrl,
                Depth = tbDepth,
                PageNumber = tbPn,
                Cookie = tbCookie,
                Simulation = cbSimulation,
                UserAgent = tbUserAgent,
                ToChoice = cbTo,
                DirPath = txtPath
            });
        }

        /// <summary>
        /// components is never assigned in InitializeComponent, so the base Dispose does the
        /// cleanup.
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
        /// tbDepth and tbPn are read-only with texts 3 and 500, so their checks in BtnClick pass
        /// unless other code changes them. Bgw's three handlers are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            groupBox1 = new GroupBox();
            btnFoeld = new Button();
            label15 = new Label();
            txtPath = new TextBox();
            label12 = new Label();
            cbTo = new ComboBox();
            label13 = new Label();
            tbPn = new TextBox();
            label9 = new Label();
            tbDepth = new TextBox();
            label8 = new Label();
            label4 = new Label();
            tbInclude = new TextBox();
            label6 = new Label();
            tbUrl = new TextBox();
            label2 = new Label();
            tbExpUrl = new TextBox();
            label1 = new Label();
            tbDomain = new TextBox();
            cbSimulation = new ComboBox();
            label5 = new Label();
            tbUserAgent = new TextBox();
            label3 = new Label();
            tbCookie = new TextBox();
            btnDl = new Button();
            Bgw = new BackgroundWorker();
            txtMsg = new TextBox();
            gbd = new GroupBox();
            lbTime = new Label();
            pgb1 = new ProgressBar();
            bntBack = new Button();
            groupBox2 = new GroupBox();
            btnCu = new Button();
            groupBox1.SuspendLayout();
            gbd.SuspendLayout();
            groupBox2.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(btnFoeld);
            groupBox1.Controls.Add(label15);
            groupBox1.Controls.Add(txtPath);
            groupBox1.Controls.Add(label12);
            groupBox1.Controls.Add(cbTo);
            groupBox1.Controls.Add(label13);
            groupBox1.Controls.Add(tbPn);
            groupBox1.Controls.Add(label9);
            groupBox1.Controls.Add(tbDepth);
            groupBox1.Controls.Add(label8);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(tbInclude);
            groupBox1.Controls.Add(label6);
            groupBox1.Controls.Add(tbUrl);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(tbExpUrl);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(tbDomain);
            groupBox1.Location = new Point(11, 11);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(996, 341);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "检查网站死链接";
            // 
            // btnFoeld
            // 
            btnFoeld.Location = new Point(889, 190);
            btnFoeld.Name = "btnFoeld";
            btnFoeld.Size = new Size(80, 25);
            btnFoeld.TabIndex = 50;
            btnFoeld.Text = "选择文件夹";
            btnFoeld.UseVisualStyleBackColor = true;
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Location = new Point(25, 195);
            label15.Name = "label15";
            label15.Size = new Size(56, 17);
            label15.TabIndex = 125;
            label15.Text = "保存地址";
            // 
            // txtPath
            // 
            txtPath.Location = new Point(84, 192);
            txtPath.Name = "txtPath";
            txtPath.Size = new Size(799, 23);
            txtPath.TabIndex = 40;
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new Point(314, 234);
            label12.Name = "label12";
            label12.Size = new Size(20, 17);
            label12.TabIndex = 124;
            label12.Text = "秒";
            // 
            // cbTo
            // 
            cbTo.FormattingEnabled = true;
            cbTo.Location = new Point(238, 230);
            cbTo.Name = "cbTo";
            cbTo.Size = new Size(70, 25);
            cbTo.TabIndex = 110;
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new Point(179, 234);
            label13.Name = "label13";
            label13.Size = new Size(56, 17);
            label13.TabIndex = 122;
            label13.Text = "下载超时";
            // 
            // tbPn
            // 
            tbPn.Location = new Point(84, 268);
            tbPn.Name = "tbPn";
            tbPn.ReadOnly = true;
            tbPn.Size = new Size(45, 23);
            tbPn.TabIndex = 70;
            tbPn.Text = "500";
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new Point(25, 272);
            label9.Name = "label9";
            label9.Size = new Size(56, 17);
            label9.TabIndex = 93;
            label9.Text = "最多页面";
            // 
            // tbDepth
            // 
            tbDepth.Location = new Point(84, 230);
            tbDepth.Name = "tbDepth";
            tbDepth.ReadOnly = true;
            tbDepth.Size = new Size(45, 23);
            tbDepth.TabIndex = 60;
            tbDepth.Text = "3";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new Point(25, 234);
            label8.Name = "label8";
            label8.Size = new Size(56, 17);
            label8.TabIndex = 91;
            label8.Text = "最大深度";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(25, 120);
            label4.Name = "label4";
            label4.Size = new Size(56, 17);
            label4.TabIndex = 19;
            label4.Text = "链接包含";
            // 
            // tbInclude
            // 
            tbInclude.Location = new Point(84, 117);
            tbInclude.Name = "tbInclude";
            tbInclude.Size = new Size(885, 23);
            tbInclude.TabIndex = 20;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(25, 44);
            label6.Name = "label6";
            label6.Size = new Size(56, 17);
            label6.TabIndex = 13;
            label6.Text = "下载网站";
            // 
            // tbUrl
            // 
            tbUrl.Location = new Point(84, 41);
            tbUrl.Name = "tbUrl";
            tbUrl.ReadOnly = true;
            tbUrl.Size = new Size(885, 23);
            tbUrl.TabIndex = 0;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(25, 158);
            label2.Name = "label2";
            label2.Size = new Size(56, 17);
            label2.TabIndex = 3;
            label2.Text = "排除目录";
            // 
            // tbExpUrl
            // 
            tbExpUrl.Location = new Point(84, 155);
            tbExpUrl.Name = "tbExpUrl";
            tbExpUrl.Size = new Size(885, 23);
            tbExpUrl.TabIndex = 30;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(25, 81);
            label1.Name = "label1";
            label1.Size = new Size(56, 17);
            label1.TabIndex = 1;
            label1.Text = "域名范围";
            // 
            // tbDomain
            // 
            tbDomain.Location = new Point(84, 78);
            tbDomain.Name = "tbDomain";
            tbDomain.Size = new Size(885, 23);
            tbDomain.TabIndex = 10;
            // 
            // cbSimulation
            // 
            cbSimulation.DropDownStyle = ComboBoxStyle.DropDownList;
            cbSimulation.FormattingEnabled = true;
            cbSimulation.Location = new Point(755, 64);
            cbSimulation.Name = "cbSimulation";
            cbSimulation.Size = new Size(214, 25);
            cbSimulation.TabIndex = 170;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(25, 67);
            label5.Name = "label5";
            label5.Size = new Size(69, 17);
            label5.TabIndex = 10;
            label5.Text = "UserAgent";
            // 
            // tbUserAgent
            // 
            tbUserAgent.Location = new Point(103, 64);
            tbUserAgent.Name = "tbUserAgent";
            tbUserAgent.Size = new Size(646, 23);
            tbUserAgent.TabIndex = 180;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(25, 36);
            label3.Name = "label3";
            label3.Size = new Size(49, 17);
            label3.TabIndex = 5;
            label3.Text = "Cookie";
            // 
            // tbCookie
            // 
            tbCookie.Location = new Point(103, 32);
            tbCookie.Name = "tbCookie";
            tbCookie.Size = new Size(646, 23);
            tbCookie.TabIndex = 160;
            // 
            // btnDl
            // 
            btnDl.Font = new Font("微软雅黑", 18F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            btnDl.Location = new Point(819, 19);
            btnDl.Name = "btnDl";
            btnDl.Size = new Size(150, 30);
            btnDl.TabIndex = 200;
            btnDl.Text = "开始下载";
            btnDl.UseVisualStyleBackColor = true;
            // 
            // Bgw
            // 
            Bgw.WorkerReportsProgress = true;
            Bgw.DoWork += Bgw_DoWork;
            Bgw.ProgressChanged += Bgw_ProgressChanged;
            Bgw.RunWorkerCompleted += Bgw_RunWorkerCompleted;
            // 
            // txtMsg
            // 
            txtMsg.Location = new Point(27, 76);
            txtMsg.Multiline = true;
            txtMsg.Name = "txtMsg";
            txtMsg.ReadOnly = true;
            txtMsg.Size = new Size(942, 60);
            txtMsg.TabIndex = 1;
            // 
            // gbd
            // 
            gbd.Controls.Add(lbTime);
            gbd.Controls.Add(pgb1);
            gbd.Controls.Add(bntBack);
            gbd.Controls.Add(btnDl);
            gbd.Controls.Add(txtMsg);
            gbd.Location = new Point(11, 474);
            gbd.Name = "gbd";
            gbd.Size = new Size(996, 149);
            gbd.TabIndex = 2;
            gbd.TabStop = false;
            // 
            // lbTime
            // 
            lbTime.AutoSize = true;
            lbTime.Location = new Point(473, 37);
            lbTime.Name = "lbTime";
            lbTime.Size = new Size(56, 17);
            lbTime.TabIndex = 4;
            lbTime.Text = "00:00:00";
            // 
            // pgb1
            // 
            pgb1.Location = new Point(27, 55);
            pgb1.Name = "pgb1";
            pgb1.Size = new Size(942, 15);
            pgb1.TabIndex = 3;
            // 
            // bntBack
            // 
            bntBack.Font = new Font("微软雅黑", 16F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            bntBack.Location = new Point(27, 19);
            bntBack.Name = "bntBack";
            bntBack.Size = new Size(150, 30);
            bntBack.TabIndex = 190;
            bntBack.Text = "返回上一步";
            bntBack.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(btnCu);
            groupBox2.Controls.Add(label5);
            groupBox2.Controls.Add(tbCookie);
            groupBox2.Controls.Add(label3);
            groupBox2.Controls.Add(tbUserAgent);
            groupBox2.Controls.Add(cbSimulation);
            groupBox2.Location = new Point(11, 358);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(996, 110);
            groupBox2.TabIndex = 3;
            groupBox2.TabStop = false;
            // 
            // btnCu
            // 
            btnCu.Location = new Point(755, 29);
            btnCu.Name = "btnCu";
            btnCu.Size = new Size(214, 26);
            btnCu.TabIndex = 150;
            btnCu.Text = "从浏览器中获取Cookie和UserAgent";
            btnCu.UseVisualStyleBackColor = true;
            // 
            // DeadLinkPanel
            // 
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(groupBox2);
            Controls.Add(gbd);
            Controls.Add(groupBox1);
            Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            Name = "DeadLinkPanel";
            Padding = new Padding(8);
            Size = new Size(1018, 634);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            gbd.ResumeLayout(false);
            gbd.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
        }
    }
}
