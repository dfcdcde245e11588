/*
 * Shows a panel of crawl settings for downloading a site's images and runs the download on a
 * BackgroundWorker. The constructor may stop after a token check. Otherwise it passes the controls
 * to CrawlSettingsBinder, which routes the download button to BtnClick. BtnClick checks the folder
 * and text boxes, builds a CrawlRequest through GetSettings and starts Bgw, and a second click
 * raises the shared cancel flag. Bgw_DoWork runs CrawlWorker on the worker thread and records
 * success in the static Flag, Bgw_ProgressChanged maps step numbers onto the bar, and
 * Bgw_RunWorkerCompleted reads Flag to report the result.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Tool.Common;
using Tool.Handler;
using Tool.Models;
using DwrUtility;
using JWT;
using JWT.Serializers;

namespace Tool.MainForm
{
    /// <summary>
    /// ToolboxItem(false) keeps this control out of the designer Toolbox. It is created in code,
    /// since its only constructor needs a URL.
    /// </summary>
    [ToolboxItem(false)]
    internal class SiteImageDownloader : UserControl
    {
        /// <summary>
        /// The same mode value keys the panel setup, the settings read and the background run, so
        /// all three must use this one constant.
        /// </summary>
        private const DownloadMode Dt = DownloadMode.SiteImageDownload;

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
        /// <summary>
        /// InitializeComponent enables progress reporting but leaves WorkerSupportsCancellation at
        /// its default of false, which is why cancelling goes through AppSettings.E1.
        /// </summary>
        private BackgroundWorker Bgw;
        private TextBox txtMsg;
        private GroupBox gbd;
        private Button bntBack;
        private ComboBox cbSimulation;
        private Label label6;
        private TextBox tbUrl;
        /// <summary>
        /// Uses the default 0..100 range. Bgw_ProgressChanged and Bgw_RunWorkerCompleted write to
        /// Value directly.
        /// </summary>
        private ProgressBar pgb1;
        private Label lbTime;
        private Label label4;
        private TextBox tbInclude;
        private Label label8;
        /// <summary>
        /// Read-only in the designer with a default of 3. BtnClick still parses it before a start.
        /// </summary>
        private TextBox tbDepth;
        /// <summary>
        /// Read-only in the designer with a default of 500, and parsed like tbDepth.
        /// </summary>
        private TextBox tbPn;
        private Label label9;
        private GroupBox groupBox2;
        private Label label12;
        /// <summary>
        /// An editable combo rather than a DropDownList, so any text can be typed, and BtnClick is
        /// where non-numeric text is rejected.
        /// </summary>
        private ComboBox cbTo;
        private Label label13;
        private Button btnCu;
        private Label label15;
        private TextBox txtPath;
        private Button btnFoeld;
        private Label label10;
        private Label label7;
        /// <summary>
        /// The width, height and size range boxes are read-only, with designer defaults of 0-1000,
        /// 0-1000 and 0-200. Both panel builders pass all six to the binder.
        /// </summary>
        private TextBox tbxWf;
        private TextBox tbxWt;
        private Label label11;
        private TextBox tbxHt;
        private Label label16;
        private TextBox tbxHf;
        private TextBox tbxSt;
        private Label label17;
        private TextBox tbxSf;
        private Label label18;
        /// <summary>
        /// Checked by default. Both panel builders hand it over as the DebugMode member.
        /// </summary>
        private CheckBox cbxDownBg;
        private Label label19;

        /// <summary>
        /// Static like Flag. BtnClick creates it, bound to lbTime, on each start, and
        /// Bgw_RunWorkerCompleted stops it after that start.
        /// </summary>
        private static ElapsedTimer Tm { get; set; }

        /// <summary>
        /// Static, so it is shared by every instance. It is written on the worker thread and read
        /// in RunWorkerCompleted, and the constructor resets it to false.
        /// </summary>
        private static bool Flag { get; set; }

        /// <summary>
        /// url is shown in the read-only tbUrl. BtnClick later parses it to fill an empty domain.
        /// </summary>
        internal SiteImageDownloader(string url)
        {
            // Runs before the early returns, so even a panel that skips binding still shows its
            // full layout.
            InitializeComponent();
            #region 检查是否授权
            // If either early return below is taken, the panel is never passed to
            // CrawlSettingsBinder.Bind, so BtnClick is not hooked to the download button.
            if (AppState.A19)
            {
                // The token is checked only when A19 is set, and otherwise the constructor goes
                // straight to binding. With A15 set it logs Pg and stops.
                if (AppState.A15)
                {
                    Logger.Log(LogMessages.Pg);
                    return;
                }
                // mc holds the machine id and ticks that the decoded token is compared against
                // below.
                var mc = new TokenRequest { McId = AppState.A7, Ticks = AppState.A11 };
                var sArr = AppState.A8;
                // The fixed indices below pick entries from this order. It must stay a SqlGuid
                // ordering, which compares bytes differently from Guid.
                var arr = AppState.A9.OrderBy(p => p.Id.ToSqlGuid()).ToList();
                // one and two are taken at fixed positions from the sorted list and from A8, and
                // both are handed to the decoder.
                var one = arr[IndexConstants.T].A;
                var two = sArr[IndexConstants.Y + IndexConstants.P] + arr[IndexConstants.O].B;

                // Uses a Json.NET serializer and a Base64Url encoder from the JWT library. An
                // exception thrown by GetModel is not caught here and leaves the constructor.
                var ym = new TokenDecoder(new JsonNetSerializer(), new JwtBase64UrlEncoder()).GetModel<LicenseToken>(one, two);
                // The token must match this machine id and must end strictly after the stored
                // ticks. An End equal to Ticks fails.
                if (ym.McId != mc.McId || ym.End <= mc.Ticks)
                {
                    Logger.Log(LogMessages.Gc);
                    return;
                }
            }
            #endregion
            // Set only after the check passes, so a panel that stopped early shows an empty URL
            // box.
            this.tbUrl.Text = url;
            // Resets the static result so that a success from an earlier instance does not reach
            // this panel's completion message.
            Flag = false;
            // The binder receives every control together with OnDownload, so it decides when
            // BtnClick runs. BackControl builds the form used by the back button.
            CrawlSettingsBinder.Bind(Dt, new CrawlSettingsPanel(this, this.tbUrl)
            {
                BtnBack = this.bntBack,
                BackControl = () => new SiteImageDownloadForm(),
                Domain = this.tbDomain,
                Include = this.tbInclude,
                ExpUrl = this.tbExpUrl,
                Depth = this.tbDepth,
                PageNumber = this.tbPn,
                Cookie = this.tbCookie,
                Simulation = this.cbSimulation,
                UserAgent = this.tbUserAgent,
                ToChoice = this.cbTo,
                DirPath = this.txtPath,
                WidthFrom = this.tbxWf,
                WidthTo = this.tbxWt,
                HeightFrom = this.tbxHf,
                HeightTo = this.tbxHt,
                SizeFrom = this.tbxSf,
                SizeTo = this.tbxSt,
                DebugMode = this.cbxDownBg,
                BtnCu = this.btnCu,
                BtnFoled = this.btnFoeld,
                BtnDl = this.btnDl,
                OnDownload = this.BtnClick,
                MainProgress = this.pgb1
            });
        }

        /// <summary>
        /// Called by the binder when btnDl is pressed. The button text, Hv or otherwise, chooses
        /// between starting and cancelling.
        /// </summary>
        private void BtnClick()
        {
            // The folder is checked before the start and cancel branches, so a cancel click also
            // needs a non-blank path that exists or can be created.
            var dir = this.txtPath.Text.Trim();
            if (dir.IsWhiteSpace())
            {
                UiHelper.Message(this.ParentForm, DownloadPanelMessages.Is, 1000);
                this.txtPath.Focus();
                return;
            }
            // A missing folder is created here. Any failure, such as a bad path or no permission,
            // shows a message and aborts the start.
            if (!Directory.Exists(dir))
            {
                try
                {
                    Directory.CreateDirectory(dir);
                }
                catch (Exception)
                {
                    UiHelper.Message(this.ParentForm, DownloadPanelMessages.Ph, 1000);
                    this.txtPath.Focus();
                    return;
                }
            }

            if (this.btnDl.Text == ButtonTexts.Hv)
            {
                #region 检查文本框内容
                // An empty domain is filled from the URL host and the click returns, so the user
                // has to press start again.
                if (string.IsNullOrWhiteSpace(this.tbDomain.Text))
                {
                    var uri = new Uri(this.tbUrl.Text.Trim());
                    this.tbDomain.Text = uri.Host;
                    this.tbDomain.Focus();
                    return;
                }
                // Depth and page count must parse as positive ints. Text that is not a number, or
                // that overflows, throws and focuses the box instead.
                try
                {
                    // For example, "3" passes, "0" or "-1" returns with focus, and "abc" or
                    // "99999999999" lands in the catch.
                    if (int.Parse(this.tbDepth.Text.Trim()) <= 0)
                    {
                        this.tbDepth.Focus();
                        return;
                    }
                }
                catch (Exception)
                {
                    this.tbDepth.Focus();
                    return;
                }
                try
                {
                    if (int.Parse(this.tbPn.Text.Trim()) <= 0)
                    {
                        this.tbPn.Focus();
                        return;
                    }
                }
                catch (Exception)
                {
                    this.tbPn.Focus();
                    return;
                }

                // The timeout only has to parse, so zero and negative values pass. On failure it
                // is reset to DefaultValues.Xr.
                try
                {
                    int.Parse(this.cbTo.Text);
                }
                catch (Exception)
                {
                    this.cbTo.Text = DefaultValues.Xr;
                    this.cbTo.Focus();
                    return;
                }
                #endregion
                // Settings are read only after every check passes. A9 and A11 of the request are
                // copied into AppState before the worker starts.
                var sc = this.GetSettings();
                AppState.A13 = sc.A9;
                AppState.A14 = sc.A11;
                // The button text changes right after the start, so a second click takes the
                // cancel branch.
                this.Bgw.RunWorkerAsync(sc);
                this.btnDl.Text = ButtonTexts.Qv;
                this.btnDl.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10.5F);
                this.bntBack.Enabled = false;
                Tm = new ElapsedTimer(this.lbTime);

                // Reports the first entry of A1, or its default when A1 is empty, with the value
                // 4.
                new CrawlHandler().ReportStart(sc.A1.FirstOrDefault(), 4);
            }
            else
            {
                // Cancelling sets a shared flag rather than calling CancelAsync. The button is
                // disabled so the request is made only once.
                AppSettings.E1 = true;
                this.btnDl.Enabled = false;
            }
        }

        /// <summary>
        /// Runs on the worker thread. BackgroundRunner.Run receives the lambda, the event args and
        /// the mode, and p.Argument is cast back to the CrawlRequest given to RunWorkerAsync.
        /// </summary>
        private void Bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundRunner.Run(p =>
            {
                var sc = (CrawlRequest)p.Argument;
                // Runs outside the try, so an exception here skips both B and Pl.
                JobPreparer.Scs(sc);
                try
                {
                    // Flag stays false if B throws, and Pl still runs after the exception is
                    // logged.
                    Flag = CrawlWorker.B(sc.A1, (msg, step) =>
                    {
                        // ReportProgress delivers step as ProgressPercentage and msg as UserState
                        // to Bgw_ProgressChanged on the UI thread.
                        this.Bgw.ReportProgress(step, msg);
                    });
                }
                catch (Exception ey)
                {
                    Logger.Log(LogMessages.Wb, ey);
                }
                // Pl gets the whole request after B, whether B returned true or false or threw.
                CrawlWorker.Pl(sc);
            }, e, Dt);
        }

        private void Bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // A null UserState is ignored. Any other type that is not a ProgressMessage makes the
            // cast throw.
            var msg = (ProgressMessage)e?.UserState;
            if (msg == null) return;
            // Type 1 messages only update the display and leave the bar unchanged.
            if (msg.Type == 1)
            {
                DisplayHelper.SetVal(msg.Progress);
                return;
            }
            var cent = e.ProgressPercentage;
            // Step 0 maps to 0, otherwise the value is step*20-10: step 1 gives 10, step 3 gives
            // 50, step 5 gives 90. Steps must stay within 0..5 to fit the bar's 0..100 range.
            this.pgb1.Value = cent == 0 ? 0 : cent * 20 - 10;
            this.txtMsg.Text = msg.Message;
            // From step 2 on, the button is disabled, so cancelling is no longer offered.
            if (cent >= 2)
            {
                this.btnDl.Enabled = false;
            }
        }

        /// <summary>
        /// Runs on the UI thread after DoWork returns. Flag chooses between the folder message and
        /// Ep.
        /// </summary>
        private void Bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The download button stays disabled after a run and only the back button is
            // re-enabled.
            this.btnDl.Enabled = false;
            this.bntBack.Enabled = true;
            this.pgb1.Value = 100;
            Tm.Stop();
            if (Flag)
            {
                // Wp holds two parts separated by '|'. The second part is the prefix for the
                // folder path.
                var arr = ButtonTexts.Wp.Split('|');
                // The folder shown comes from SaveLocation rather than txtPath, and it is opened
                // only if it exists.
                var dir = SaveLocation.GetSaveDirPath();
                this.txtMsg.Text = arr[0] + Environment.NewLine + arr[1] + dir;
                if (Directory.Exists(dir))
                {
                    ProcessLauncher.Ps(dir);
                }
            }
            else
            {
                this.txtMsg.Text = DownloadPanelMessages.Ep;
            }
            // These two calls run on both outcomes, after the message text has been set.
            StartupCheck.ProcessSelectedFile(ProcessLauncher.Ps);
            CompletionHandler.Act();
        }

        /// <summary>
        /// Builds the CrawlRequest that BtnClick passes to RunWorkerAsync, using the same Dt mode
        /// as the binding in the constructor.
        /// </summary>
        private CrawlRequest GetSettings()
        {
            // This builds a fresh panel without buttons, so it only reads the current control
            // values.
            return CrawlSettingsBinder.GetConfig(Dt, new CrawlSettingsPanel(this, this.tbUrl)
            {
                Domain = this.tbDomain,
                Include = this.tbInclude,
                ExpUrl = this.tbExpUrl,
                Depth = this.tbDepth,
                PageNumber = this.tbPn,
                Cookie = this.tbCookie,
                Simulation = this.cbSimulation,
                UserAgent = this.tbUserAgent,
                ToChoice = this.cbTo,
                DirPath = this.txtPath,
                WidthFrom = this.tbxWf,
                WidthTo = this.tbxWt,
                HeightFrom = this.tbxHf,
                HeightTo = this.tbxHt,
                SizeFrom = this.tbxSf,
                SizeTo = this.tbxSt,
                DebugMode = this.cbxDownBg
            });
        }

        /// <summary>
        /// components is released only when disposing is true and it has been set. The base class
        /// then disposes the child controls.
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
        /// groupBox1 holds the URL, domain, include, exclude, path, depth, page, timeout and range
        /// inputs. groupBox2 holds the cookie and user agent inputs, and gbd holds the buttons,
        /// timer, progress bar and message box. Only Bgw's three events are wired here, and button
        /// clicks are left to CrawlSettingsBinder.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label19 = new System.Windows.Forms.Label();
            this.cbxDownBg = new System.Windows.Forms.CheckBox();
            this.tbxSt = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.tbxSf = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.tbxHt = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.tbxHf = new System.Windows.Forms.TextBox();
            this.tbxWt = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbxWf = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.btnFoeld = new System.Windows.Forms.Button();
            this.label15 = new System.Windows.Forms.Label();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.cbTo = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.tbPn = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbDepth = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tbInclude = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbUrl = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbExpUrl = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbDomain = new System.Windows.Forms.TextBox();
            this.cbSimulation = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbUserAgent = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbCookie = new System.Windows.Forms.TextBox();
            this.btnDl = new System.Windows.Forms.Button();
            this.Bgw = new System.ComponentModel.BackgroundWorker();
            this.txtMsg = new System.Windows.Forms.TextBox();
            this.gbd = new System.Windows.Forms.GroupBox();
            this.lbTime = new System.Windows.Forms.Label();
            this.pgb1 = new System.Windows.Forms.ProgressBar();
            this.bntBack = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnCu = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.gbd.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label19);
            this.groupBox1.Controls.Add(this.cbxDownBg);
            this.groupBox1.Controls.Add(this.tbxSt);
            this.groupBox1.Controls.Add(this.label17);
            this.groupBox1.Controls.Add(this.tbxSf);
            this.groupBox1.Controls.Add(this.label18);
            this.groupBox1.Controls.Add(this.tbxHt);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.tbxHf);
            this.groupBox1.Controls.Add(this.tbxWt);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.tbxWf);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.btnFoeld);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.txtPath);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.cbTo);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.tbPn);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.tbDepth);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.tbInclude);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.tbUrl);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbExpUrl);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbDomain);
            this.groupBox1.Location = new System.Drawing.Point(11, 11);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.groupBox1.Size = new System.Drawing.Size(996, 341);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "整站图片下载";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.ForeColor = System.Drawing.Color.Silver;
            this.label19.Location = new System.Drawing.Point(777, 274);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(164, 17);
            this.label19.TabIndex = 139;
            this.label19.Text = "下载后所有图片已做去重处理";
            // 
            // cbxDownBg
            // 
            this.cbxDownBg.AutoSize = true;
            this.cbxDownBg.Checked = true;
            this.cbxDownBg.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxDownBg.Location = new System.Drawing.Point(245, 270);
            this.cbxDownBg.Name = "cbxDownBg";
            this.cbxDownBg.Size = new System.Drawing.Size(123, 21);
            this.cbxDownBg.TabIndex = 138;
            this.cbxDownBg.Text = "是否下载背景图片";
            this.cbxDownBg.UseVisualStyleBackColor = true;
            // 
            // tbxSt
            // 
            this.tbxSt.Location = new System.Drawing.Point(922, 232);
            this.tbxSt.Name = "tbxSt";
            this.tbxSt.ReadOnly = true;
            this.tbxSt.Size = new System.Drawing.Size(45, 23);
            this.tbxSt.TabIndex = 137;
            this.tbxSt.Text = "200";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(909, 235);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(13, 17);
            this.label17.TabIndex = 136;
            this.label17.Text = "-";
            // 
            // tbxSf
            // 
            this.tbxSf.Location = new System.Drawing.Point(860, 232);
            this.tbxSf.Name = "tbxSf";
            this.tbxSf.ReadOnly = true;
            this.tbxSf.Size = new System.Drawing.Size(45, 23);
            this.tbxSf.TabIndex = 135;
            this.tbxSf.Text = "0";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(777, 236);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(80, 17);
            this.label18.TabIndex = 134;
            this.label18.Text = "图片大小(Kb)";
            // 
            // tbxHt
            // 
            this.tbxHt.Location = new System.Drawing.Point(614, 267);
            this.tbxHt.Name = "tbxHt";
            this.tbxHt.ReadOnly = true;
            this.tbxHt.Size = new System.Drawing.Size(45, 23);
            this.tbxHt.TabIndex = 133;
            this.tbxHt.Text = "1000";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(600, 271);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(13, 17);
            this.label16.TabIndex = 132;
            this.label16.Text = "-";
            // 
            // tbxHf
            // 
            this.tbxHf.Location = new System.Drawing.Point(552, 267);
            this.tbxHf.Name = "tbxHf";
            this.tbxHf.ReadOnly = true;
            this.tbxHf.Size = new System.Drawing.Size(45, 23);
            this.tbxHf.TabIndex = 131;
            this.tbxHf.Text = "0";
            // 
            // tbxWt
            // 
            this.tbxWt.Location = new System.Drawing.Point(614, 230);
            this.tbxWt.Name = "tbxWt";
            this.tbxWt.ReadOnly = true;
            this.tbxWt.Size = new System.Drawing.Size(45, 23);
            this.tbxWt.TabIndex = 130;
            this.tbxWt.Text = "1000";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(600, 235);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(13, 17);
            this.label11.TabIndex = 129;
            this.label11.Text = "-";
            // 
            // tbxWf
            // 
            this.tbxWf.Location = new System.Drawing.Point(552, 230);
            this.tbxWf.Name = "tbxWf";
            this.tbxWf.ReadOnly = true;
            this.tbxWf.Size = new System.Drawing.Size(45, 23);
            this.tbxWf.TabIndex = 128;
            this.tbxWf.Text = "0";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(457, 272);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(88, 17);
            this.label10.TabIndex = 127;
            this.label10.Text = "高度范围(像素)";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(457, 234);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(88, 17);
            this.label7.TabIndex = 126;
            this.label7.Text = "宽度范围(像素)";
            // 
            // btnFoeld
            // 
            this.btnFoeld.Location = new System.Drawing.Point(889, 191);
            this.btnFoeld.Name = "btnFoeld";
            this.btnFoeld.Size = new System.Drawing.Size(80, 25);
            this.btnFoeld.TabIndex = 50;
            this.btnFoeld.Text = "选择文件夹";
            this.btnFoeld.UseVisualStyleBackColor = true;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(25, 195);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(56, 17);
            this.label15.TabIndex = 125;
            this.label15.Text = "保存地址";
            // 
            // txtPath
            // 
            this.txtPath.Location = new System.Drawing.Point(84, 192);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(799, 23);
            this.txtPath.TabIndex = 40;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(378, 235);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(20, 17);
            this.label12.TabIndex = 124;
            this.label12.Text = "秒";
            // 
            // cbTo
            // 
            this.cbTo.FormattingEnabled = true;
            this.cbTo.Location = new System.Drawing.Point(302, 231);
            this.cbTo.Name = "cbTo";
            this.cbTo.Size = new System.Drawing.Size(70, 25);
            this.cbTo.TabIndex = 110;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(243, 235);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(56, 17);
            this.label13.TabIndex = 122;
            this.label13.Text = "下载超时";
            // 
            // tbPn
            // 
            this.tbPn.Location = new System.Drawing.Point(84, 268);
            this.tbPn.Name = "tbPn";
            this.tbPn.ReadOnly = true;
            this.tbPn.Size = new System.Drawing.Size(60, 23);
            this.tbPn.TabIndex = 70;
            this.tbPn.Text = "500";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(25, 272);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(56, 17);
            this.label9.TabIndex = 93;
            this.label9.Text = "最多页面";
            // 
            // tbDepth
            // 
            this.tbDepth.Location = new System.Drawing.Point(84, 230);
            this.tbDepth.Name = "tbDepth";
            this.tbDepth.ReadOnly = true;
            this.tbDepth.Size = new System.Drawing.Size(60, 23);
            this.tbDepth.TabIndex = 60;
            this.tbDepth.Text = "3";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(25, 234);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(56, 17);
            this.label8.TabIndex = 91;
            this.label8.Text = "最大深度";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(25, 120);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 17);
            this.label4.TabIndex = 19;
            this.label4.Text = "链接包含";
            // 
            // tbInclude
            // 
            this.tbInclude.Location = new System.Drawing.Point(84, 117);
            this.tbInclude.Name = "tbInclude";
            this.tbInclude.Size = new System.Drawing.Size(885, 23);
            this.tbInclude.TabIndex = 20;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(25, 44);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(56, 17);
            this.label6.TabIndex = 13;
            this.label6.Text = "下载网站";
            // 
            // tbUrl
            // 
            this.tbUrl.Location = new System.Drawing.Point(84, 41);
            this.tbUrl.Name = "tbUrl";
            this.tbUrl.ReadOnly = true;
            this.tbUrl.Size = new System.Drawing.Size(885, 23);
            this.tbUrl.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(25, 158);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 17);
            this.label2.TabIndex = 3;
            this.label2.Text = "排除目录";
            // 
            // tbExpUrl
            // 
            this.tbExpUrl.Location = new System.Drawing.Point(84, 155);
            this.tbExpUrl.Name = "tbExpUrl";
            this.tbExpUrl.Size = new System.Drawing.Size(885, 23);
            this.tbExpUrl.TabIndex = 30;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(25, 81);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 17);
            this.label1.TabIndex = 1;
            this.label1.Text = "域名范围";
            // 
            // tbDomain
            // 
            this.tbDomain.Location = new System.Drawing.Point(84, 78);
            this.tbDomain.Name = "tbDomain";
            this.tbDomain.Size = new System.Drawing.Size(885, 23);
            this.tbDomain.TabIndex = 10;
            // 
            // cbSimulation
            // 
            this.cbSimulation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSimulation.FormattingEnabled = true;
            this.cbSimulation.Location = new System.Drawing.Point(755, 64);
            this.cbSimulation.Name = "cbSimulation";
            this.cbSimulation.Size = new System.Drawing.Size(214, 25);
            this.cbSimulation.TabIndex = 170;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(25, 68);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(69, 17);
            this.label5.TabIndex = 10;
            this.label5.Text = "UserAgent";
            // 
            // tbUserAgent
            // 
            this.tbUserAgent.Location = new System.Drawing.Point(103, 65);
            this.tbUserAgent.Name = "tbUserAgent";
            this.tbUserAgent.Size = new System.Drawing.Size(646, 23);
            this.tbUserAgent.TabIndex = 180;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(25, 37);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(49, 17);
            this.label3.TabIndex = 5;
            this.label3.Text = "Cookie";
            // 
            // tbCookie
            // 
            this.tbCookie.Location = new System.Drawing.Point(103, 33);
            this.tbCookie.Name = "tbCookie";
            this.tbCookie.Size = new System.Drawing.Size(646, 23);
            this.tbCookie.TabIndex = 160;
            // 
            // btnDl
            // 
            this.btnDl.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnDl.Location = new System.Drawing.Point(819, 19);
            this.btnDl.Name = "btnDl";
            this.btnDl.Size = new System.Drawing.Size(150, 30);
            this.btnDl.TabIndex = 200;
            this.btnDl.Text = "开始下载";
            this.btnDl.UseVisualStyleBackColor = true;
            // 
            // Bgw
            // 
            this.Bgw.WorkerReportsProgress = true;
            this.Bgw.DoWork += new System.ComponentModel.DoWorkEventHandler(this.Bgw_DoWork);
            this.Bgw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.Bgw_ProgressChanged);
            this.Bgw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.Bgw_RunWorkerCompleted);
            // 
            // txtMsg
            // 
            this.txtMsg.Location = new System.Drawing.Point(27, 76);
            this.txtMsg.Multiline = true;
            this.txtMsg.Name = "txtMsg";
            this.txtMsg.ReadOnly = true;
            this.txtMsg.Size = new System.Drawing.Size(942, 60);
            this.txtMsg.TabIndex = 1;
            // 
            // gbd
            // 
            this.gbd.Controls.Add(this.lbTime);
            this.gbd.Controls.Add(this.pgb1);
            this.gbd.Controls.Add(this.bntBack);
            this.gbd.Controls.Add(this.btnDl);
            this.gbd.Controls.Add(this.txtMsg);
            this.gbd.Location = new System.Drawing.Point(11, 474);
            this.gbd.Name = "gbd";
            this.gbd.Size = new System.Drawing.Size(996, 149);
            this.gbd.TabIndex = 2;
            this.gbd.TabStop = false;
            // 
            // lbTime
            // 
            this.lbTime.AutoSize = true;
            this.lbTime.Location = new System.Drawing.Point(473, 37);
            this.lbTime.Name = "lbTime";
            this.lbTime.Size = new System.Drawing.Size(56, 17);
            this.lbTime.TabIndex = 4;
            this.lbTime.Text = "00:00:00";
            // 
            // pgb1
            // 
            this.pgb1.Location = new System.Drawing.Point(27, 55);
            this.pgb1.Name = "pgb1";
            this.pgb1.Size = new System.Drawing.Size(942, 15);
            this.pgb1.TabIndex = 3;
            // 
            // bntBack
            // 
            this.bntBack.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.bntBack.Location = new System.Drawing.Point(27, 19);
            this.bntBack.Name = "bntBack";
            this.bntBack.Size = new System.Drawing.Size(150, 30);
            this.bntBack.TabIndex = 190;
            this.bntBack.Text = "返回上一步";
            this.bntBack.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnCu);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.tbCookie);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.tbUserAgent);
            this.groupBox2.Controls.Add(this.cbSimulation);
            this.groupBox2.Location = new System.Drawing.Point(11, 358);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(996, 110);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            // 
            // btnCu
            // 
            this.btnCu.Location = new System.Drawing.Point(755, 32);
            this.btnCu.Name = "btnCu";
            this.btnCu.Size = new System.Drawing.Size(214, 26);
            this.btnCu.TabIndex = 150;
            this.btnCu.Text = "从浏览器中获取Cookie和UserAgent";
            this.btnCu.UseVisualStyleBackColor = true;
            // 
            // SiteImageDownloader
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.gbd);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.Name = "Ssi";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.Size = new System.Drawing.Size(1018, 634);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbd.ResumeLayout(false);
            this.gbd.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
