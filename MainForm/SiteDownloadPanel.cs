/*
 * Runs a whole-site download from a Windows Forms panel: it collects crawl settings, checks them
 * and runs the crawl on a BackgroundWorker. The constructor may first check a licence token. Only
 * if that passes does it set the start URL and hand the controls to CrawlSettingsBinder.Bind, with
 * BtnClick as the download callback. BtnClick checks the save folder and fields, builds a
 * CrawlRequest through Gst, stores its filters in AppState and starts Bgw. Bgw_DoWork runs the
 * crawl and reports steps to Bgw_ProgressChanged. Bgw_RunWorkerCompleted reads the static Flag to
 * choose between opening the result and the Ep fallback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Mime;
using System.Text;
using System.Windows.Forms;
using DwrUtility;
using Tool.Common;
using Tool.Handler;
using DwrUi.Forms;
using Tool.Models;
using JWT;
using JWT.Serializers;

namespace Tool.MainForm
{
    /// <summary>
    /// The panel has no parameterless constructor, so instances are built in code with the start
    /// URL passed in.
    /// </summary>
    [ToolboxItem(false)]
    internal class SiteDownloadPanel : UserControl
    {
        /// <summary>
        /// Bind, GetConfig and BackgroundRunner.Run all receive this same mode.
        /// </summary>
        private const DownloadMode Dt = DownloadMode.SiteDownload;
        private IContainer components;
        private GroupBox groupBox1;
        private Label label1;
        private TextBox tbDomain;
        private Label label2;
        private TextBox tbExpUrl;
        private Label label3;
        private TextBox tbCookie;
        private CheckBox cbIsDownFile;
        private Label label5;
        private TextBox tbUserAgent;
        private Button btnDl;
        /// <summary>
        /// Runs the crawl off the UI thread. InitializeComponent attaches its three handlers and
        /// turns on WorkerReportsProgress, which ReportProgress in Bgw_DoWork needs.
        /// </summary>
        private BackgroundWorker Bgw;
        private TextBox txtMsg;
        private GroupBox gbd;
        private Button bntBack;
        private ComboBox cbSimulation;
        private Label label6;
        private TextBox tbUrl;
        private ComboBox cbEncoding;
        private Label label7;
        private ProgressBar pgb1;
        private Label lbTime;
        private CheckBox cbToOutSite;
        private Label label4;
        private TextBox tbInclude;
        private Label label8;
        /// <summary>
        /// Read-only with a designer default of 3, so BtnClick's depth check sees that value unless
        /// Bind changes it.
        /// </summary>
        private TextBox tbDepth;
        /// <summary>
        /// Read-only with a designer default of 500, checked the same way as tbDepth.
        /// </summary>
        private TextBox tbPn;
        private Label label9;
        private Label label10;
        private ComboBox cbCds;
        private Label label11;
        private ComboBox cbSt;
        private GroupBox groupBox2;
        private Label label12;
        /// <summary>
        /// An editable combo box, so the user can type any text; BtnClick checks that it parses as
        /// an integer.
        /// </summary>
        private ComboBox cbTo;
        private Label label13;
        private Button btnCu;
        private Label label15;
        private TextBox txtPath;
        private Button btnFoeld;
        private Button btnAu;
        /// <summary>
        /// Static, so one timer slot is shared by all instances. BtnClick replaces it on each
        /// start, and Bgw_RunWorkerCompleted stops it.
        /// </summary>
        private static ElapsedTimer Tm { get; set; }
        /// <summary>
        /// Written on the worker thread in Bgw_DoWork and read on the UI thread in
        /// Bgw_RunWorkerCompleted after the worker has finished.
        /// </summary>
        private static bool Flag { get; set; }

        /// <summary>
        /// InitializeComponent runs before any check, so the controls exist and show even when the
        /// licence branch returns early. When AppGlobals.IsAuthent is false, the constructor goes
        /// straight to setting the URL and binding.
        /// </summary>
        internal SiteDownloadPanel(string url)
        {
            InitializeComponent();
            #region 授权验证
            if (AppGlobals.IsAuthent)
            {
                #region 无授权时返回
                // An expired licence stops here, with the same early return and unwired panel as a
                // failed token check.
                if (AppGlobals.IsExpired)
                {
                    Logger.Log(LogMessages.Pg, null);
                    return;
                }
                #endregion                
                // Holds this machine's id and current ticks, which the decoded token is compared
                // against below.
                TokenRequest ckx = new TokenRequest
                {
                    McId = AppState.McId,
                    Ticks = AppState.Ticks
                };
                string[] secret = AppState.Secret;
                // The fixed indexes below depend on this order by Id, so the list must be sorted
                // before any index is read.
                List<SiteRecord> kls = AppState.Kls.OrderBy(p => p.Id.ToSqlGuid()).ToList();
                // The token and the second half of the key are read from fixed positions in the
                // sorted list. The first half of the key comes from the secret array.
                string token = kls[IndexConstants.T].A;
                string key = secret[IndexConstants.Secret + IndexConstants.Key] + kls[IndexConstants.O].B;
                // Built from the JWT library's JSON.NET serializer and base64url encoder. GetModel
                // decodes the token with the key into a LicenseToken.
                TokenDecoder jwt = new TokenDecoder(new JsonNetSerializer(), new JwtBase64UrlEncoder());
                LicenseToken cx = jwt.GetModel<LicenseToken>(token, key);
                // The licence is accepted only if the token names this machine and its end is
                // later than the current ticks. Otherwise the constructor returns before tbUrl is
                // set and before CrawlSettingsBinder.Bind runs, so the panel stays unwired.
                if (!(cx.McId == ckx.McId && cx.End > ckx.Ticks))
                {
                    Logger.Log(LogMessages.Gc, null);
                    return;
                }
            }
            #endregion
            tbUrl.Text = url;
            // Flag is static and shared by all instances. It is reset here so an earlier success
            // does not carry into this panel.
            Flag = false;
            // This call gets the full set of controls, including the buttons, back navigation and
            // progress bar. BackControl is passed as a factory, not an instance. BtnClick is
            // handed over as OnDownload rather than attached to btnDl here.
            CrawlSettingsBinder.Bind(Dt, new CrawlSettingsPanel(this, tbUrl)
            {
                BtnBack = bntBack,
                BackControl = () => new Smn(),
                Domain = tbDomain,
                Include = tbInclude,
                ExpUrl = tbExpUrl,
                Depth = tbDepth,
                PageNumber = tbPn,
                CdsChoice = cbCds,
                SortType = cbSt,
                Cookie = tbCookie,
                Simulation = cbSimulation,
                UserAgent = tbUserAgent,
                Encoding = cbEncoding,
                ToOutSite = cbToOutSite,
                IsDownFile = cbIsDownFile,
                ToChoice = cbTo,
                DirPath = txtPath,
                BtnCu = btnCu,
                BtnFoled = btnFoeld,
                BtnDl = btnDl,
                OnDownload = BtnClick,
                BtnAu = btnAu,
                MainProgress = pgb1
            });
        }

        /// <summary>
        /// Handles both start and cancel. The save-folder checks run on every click, even a cancel
        /// click, before the button text picks the branch.
        /// </summary>
        private void BtnClick()
        {
            string dirPath = txtPath.Text.Trim();
            if (dirPath.IsWhiteSpace())
            {
                UiHelper.Message(this.ParentForm, DownloadPanelMessages.Is, 1000);
                txtPath.Focus();
                return;
            }
            // A missing folder is created. If creation fails for any reason, the click ends with a
            // message.
            if (!Directory.Exists(dirPath))
            {
                try
                {
                    Directory.CreateDirectory(dirPath);
                }
                catch (Exception)
                {
                    UiHelper.Message(this.ParentForm, DownloadPanelMessages.Ph, 1000);
                    txtPath.Focus();
                    return;
                }
            }
            // The button text doubles as the run state. Hv means idle and starts a run. Any other
            // text means running, and a click requests cancel.
            if (btnDl.Text == ButtonTexts.Hv)
            {
                // The Si entry skips the check. Any other text must be a name that
                // Encoding.GetEncoding accepts.
                if (cbEncoding.Text != ButtonTexts.Si)
                {
                    try
                    {
                        Encoding.GetEncoding(cbEncoding.Text);
                    }
                    catch (Exception)
                    {
                        cbEncoding.Focus();
                        return;
                    }
                }

                // An empty domain is filled from the start URL's host and the click ends. The user
                // confirms it, and the next click goes on.
                if (string.IsNullOrWhiteSpace(tbDomain.Text))
                {
                    // Host drops the scheme, port and path, so only the host name goes into the
                    // domain box.
                    Uri uri = new Uri(tbUrl.Text.Trim());
                    tbDomain.Text = uri.Host;
                    tbDomain.Focus();
                    return;
                }

                try
                {
                    // Depth and page count must parse as integers greater than zero. Non-numeric,
                    // zero or negative values refocus the box without a message.
                    int d = int.Parse(tbDepth.Text.Trim());
                    if (d <= 0)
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
                    int n = int.Parse(tbPn.Text.Trim());
                    if (n <= 0)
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

                try
                {
                    // Any integer passes here, including zero or negative. Unparsable text is
                    // reset to DefaultValues.Xr.
                    int.Parse(cbTo.Text);
                }
                catch (Exception)
                {
                    cbTo.Text = DefaultValues.Xr;
                    cbTo.Focus();
                    return;
                }

                // The filters are stored before RunWorkerAsync, so they are already set when the
                // background job starts.
                CrawlRequest cds = Gst();
                AppState.FilterDomain = cds.A9;
                AppState.FilterUrlExp = cds.A11;
                Bgw.RunWorkerAsync(cds);
                // Changing the text moves the next click into the cancel branch. This also stops a
                // second RunWorkerAsync call while the worker is busy.
                btnDl.Text = ButtonTexts.Qv;
                btnDl.Font = new Font(FontFamily.GenericSansSerif, 10.5f);
                bntBack.Enabled = false;
                // RunWorkerCompleted calls Tm.Stop, so Tm must be assigned on every start.
                Tm = new ElapsedTimer(lbTime);
                // FirstOrDefault passes null when A1 is empty.
                new CrawlHandler().ReportStart(cds.A1.FirstOrDefault(), 1);
            }
            else
            {
                // The button stays disabled until RunWorkerCompleted re-enables it.
                AppSettings.E1 = true;
                btnDl.Enabled = false;
            }
        }

        /// <summary>
        /// BackgroundRunner.Run receives the work as a callback, together with the event args and
        /// the panel's mode.
        /// </summary>
        private void Bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundRunner.Run(p =>
            {
                CrawlRequest cds = (CrawlRequest)p.Argument;
                // JobPreparer.Scs runs before the crawl starts and is outside the try block, so
                // its exceptions are not caught here.
                JobPreparer.Scs(cds);
                try
                {
                    // Flag becomes true only when B returns true. An exception is logged and never
                    // rethrown.
                    Flag = CrawlWorker.B(cds.A1, (msg, step) => Bgw.ReportProgress(step, msg));
                }
                catch (Exception ex)
                {
                    Logger.Log(LogMessages.Wb, ex);
                }
                // This runs after B whether or not B threw.
                CrawlWorker.Pl(cds);
            }, e, Dt);
        }

        /// <summary>
        /// Runs on the UI thread, so it can change controls directly. A missing UserState ends the
        /// handler with nothing shown.
        /// </summary>
        private void Bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ProgressMessage cn = (ProgressMessage)e?.UserState;
            if (cn == null)
            {
                return;
            }
            //自动化处理         
            if (cn.Type == ScriptRunnerType.AutoProcess)
            {
                // AutoProcess messages go to DisplayHelper only and leave the bar, the status text
                // and the button unchanged.
                DisplayHelper.SetVal(cn.Progress);
                return;
            }
            int pgb = e.ProgressPercentage;
            // This maps worker steps onto 0–100. For example, step 1 gives 10, step 3 gives 50,
            // and step 5 gives 90. With the default Maximum of 100, steps must stay within 0..5.
            pgb1.Value = pgb == 0 ? 0 : pgb * 20 - 10;
            txtMsg.Text = cn.Message;
            // From step 2 onward, cancelling is no longer offered.
            if (pgb >= 2)
            {
                btnDl.Enabled = false;
            }
        }

        /// <summary>
        /// Runs on the UI thread after DoWork ends, whether the crawl succeeded, failed or was
        /// cancelled.
        /// </summary>
        private void Bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Without authentication, the button stays disabled after a run.
            if (AppState.IsAuthent)
            {
                btnDl.Enabled = true;
                btnDl.Text = ButtonTexts.Hv;
            }
            else
            {
                btnDl.Enabled = false;
            }

            bntBack.Enabled = true;
            // The bar is set to full on every completion path, even when the crawl failed.
            pgb1.Value = 100;
            Tm.Stop();
            // The folder and start page open only on success, when the save folder exists and
            // ConfigFactory.Hh passes. Every other case falls to Ep.
            if (Flag)
            {
                // Wp must hold at least two parts separated by '|'.
                string[] msgAry = ButtonTexts.Wp.Split('|');
                string dirPath =SaveLocation.GetSaveDirPath();
                if (Directory.Exists(dirPath))
                {
                    // If the folder exists but the helper returns false, the run is handled like a
                    // failure and goes to Ep.
                    if (WebResourceHelper.DirectoryContainsExtension(dirPath))
                    {
                        txtMsg.Text = msgAry[0] + Environment.NewLine + msgAry[1] + dirPath;
                        ProcessLauncher.Ps(dirPath);
                        // The path is joined with a forward slash. Windows accepts it as a
                        // separator.
                        string file = dirPath + "/" + DefaultFileNames.So;
                        if (File.Exists(file))
                        {
                            ProcessLauncher.Ps(file);
                        }
                    }
                    else
                    {
                        Ep();
                    }
                }
                else
                {
                    Ep();
                }
            }
            else
            {
                Ep();
            }

            // These run on every completion path.
            StartupCheck.ProcessSelectedFile(ProcessLauncher.Ps);
            CompletionHandler.Act();
        }

        /// <summary>
        /// The failure fallback: it shows the Zy tip in the status box and in a dialog, then opens
        /// the start URL.
        /// </summary>
        private void Ep()
        {
            string warn = TipTexts.Zy;
            // Zy takes two placeholders. The status box gets Environment.NewLine and the dialog
            // gets "\n\r" pairs, after which the site URL is opened.
            txtMsg.Text = string.Format(warn, Environment.NewLine, Environment.NewLine);
            string url = tbUrl.Text.Trim();
            // A new MessageDialog is opened as a child of this panel, with null as the third
            // argument.
            UiHelper.OpenChild(this, new MessageDialog(string.Format(warn, "\n\r\n\r", "\n\r")), null);
            ProcessLauncher.Ps(url);
        }

        /// <summary>
        /// Builds the CrawlRequest for a run from the current control values. It goes through the
        /// same binder and mode as Bind, so the two read the same fields.
        /// </summary>
        private CrawlRequest Gst()
        {
            // Only the input controls are passed. Buttons, back navigation and progress stay as
            // wired by Rd.
            return CrawlSettingsBinder.GetConfig(Dt, new CrawlSettingsPanel(this, tbUrl)
            {
                Domain = tbDomain,
                Include = tbInclude,
                ExpUrl = tbExpUrl,
                Depth = tbDepth,
                PageNumber = tbPn,
                CdsChoice = cbCds,
                SortType = cbSt,
                Cookie = tbCookie,
                Simulation = cbSimulation,
                UserAgent = tbUserAgent,
                Encoding = cbEncoding,
                ToOutSite = cbToOutSite,
                IsDownFile = cbIsDownFile,
                ToChoice = cbTo,
                DirPath = txtPath,
                BtnAu = btnAu
            });
        }

        /// <summary>
        /// Disposes the designer container only when called from Dispose and the container was
        /// created. The base class then disposes the child controls.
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
        /// Creates every control, nests them in three group boxes and attaches Bgw's handlers.
        /// Layout is suspended while children are added and resumed at the end. tbUrl, tbDepth and
        /// tbPn are made read-only here, so only code can change their text.
        /// </summary>
        private void InitializeComponent()
        {
            groupBox1 = new GroupBox();
            btnAu = new Button();
            btnFoeld = new Button();
            label15 = new Label();
            txtPath = new TextBox();
            label12 = new Label();
            label11 = new Label();
            cbSt = new ComboBox();
            cbTo = new ComboBox();
            label10 = new Label();
            cbCds = new ComboBox();
            label13 = new Label();
            tbPn = new TextBox();
            label9 = new Label();
            tbDepth = new TextBox();
            label8 = new Label();
            label7 = new Label();
            cbEncoding = new ComboBox();
            label4 = new Label();
            tbInclude = new TextBox();
            cbToOutSite = new CheckBox();
            label6 = new Label();
            tbUrl = new TextBox();
            cbIsDownFile = new CheckBox();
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
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(btnAu);
            groupBox1.Controls.Add(btnFoeld);
            groupBox1.Controls.Add(label15);
            groupBox1.Controls.Add(txtPath);
            groupBox1.Controls.Add(label12);
            groupBox1.Controls.Add(label11);
            groupBox1.Controls.Add(cbSt);
            groupBox1.Controls.Add(cbTo);
            groupBox1.Controls.Add(label10);
            groupBox1.Controls.Add(cbCds);
            groupBox1.Controls.Add(label13);
            groupBox1.Controls.Add(tbPn);
            groupBox1.Controls.Add(label9);
            groupBox1.Controls.Add(tbDepth);
            groupBox1.Controls.Add(label8);
            groupBox1.Controls.Add(label7);
            groupBox1.Controls.Add(cbEncoding);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(tbInclude);
            groupBox1.Controls.Add(cbToOutSite);
            groupBox1.Controls.Add(label6);
            groupBox1.Controls.Add(tbUrl);
            groupBox1.Controls.Add(cbIsDownFile);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(tbExpUrl);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(tbDomain);
            groupBox1.Location = new Point(11, 11);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(996, 341);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "整站下载";
            // 
            // btnAu
            // 
            btnAu.Location = new Point(856, 40);
            btnAu.Name = "btnAu";
            btnAu.Size = new Size(113, 24);
            btnAu.TabIndex = 131;
            btnAu.Text = "-";
            btnAu.UseVisualStyleBackColor = true;
            // 
            // btnFoeld
            // 
            btnFoeld.Location = new Point(889, 191);
            btnFoeld.Name = "btnFoeld";
            btnFoeld.Size = new Size(80, 24);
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
            label12.Location = new Point(692, 271);
            label12.Name = "label12";
            label12.Size = new Size(20, 17);
            label12.TabIndex = 124;
            label12.Text = "秒";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new Point(254, 272);
            label11.Name = "label11";
            label11.Size = new Size(56, 17);
            label11.TabIndex = 98;
            label11.Text = "文件结构";
            // 
            // cbSt
            // 
            cbSt.DropDownStyle = ComboBoxStyle.DropDownList;
            cbSt.FormattingEnabled = true;
            cbSt.Location = new Point(313, 268);
            cbSt.Name = "cbSt";
            cbSt.Size = new Size(130, 25);
            cbSt.TabIndex = 90;
            // 
            // cbTo
            // 
            cbTo.FormattingEnabled = true;
            cbTo.Location = new Point(616, 267);
            cbTo.Name = "cbTo";
            cbTo.Size = new Size(70, 25);
            cbTo.TabIndex = 110;
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new Point(254, 234);
            label10.Name = "label10";
            label10.Size = new Size(56, 17);
            label10.TabIndex = 96;
            label10.Text = "页面结构";
            // 
            // cbCds
            // 
            cbCds.DropDownStyle = ComboBoxStyle.DropDownList;
            cbCds.FormattingEnabled = true;
            cbCds.Location = new Point(313, 230);
            cbCds.Name = "cbCds";
            cbCds.Size = new Size(130, 25);
            cbCds.TabIndex = 80;
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new Point(557, 271);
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
            tbPn.Size = new Size(60, 23);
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
            tbDepth.Size = new Size(60, 23);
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
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new Point(557, 233);
            label7.Name = "label7";
            label7.Size = new Size(56, 17);
            label7.TabIndex = 15;
            label7.Text = "编码改成";
            // 
            // cbEncoding
            // 
            cbEncoding.FormattingEnabled = true;
            cbEncoding.Location = new Point(616, 229);
            cbEncoding.Name = "cbEncoding";
            cbEncoding.Size = new Size(93, 25);
            cbEncoding.TabIndex = 100;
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
            // cbToOutSite
            // 
            cbToOutSite.AutoSize = true;
            cbToOutSite.Location = new Point(807, 231);
            cbToOutSite.Name = "cbToOutSite";
            cbToOutSite.Size = new Size(111, 21);
            cbToOutSite.TabIndex = 120;
            cbToOutSite.Text = "保留站外超链接";
            cbToOutSite.UseVisualStyleBackColor = true;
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
            tbUrl.Size = new Size(766, 23);
            tbUrl.TabIndex = 0;
            // 
            // cbIsDownFile
            // 
            cbIsDownFile.AutoSize = true;
            cbIsDownFile.Location = new Point(807, 269);
            cbIsDownFile.Name = "cbIsDownFile";
            cbIsDownFile.Size = new Size(111, 21);
            cbIsDownFile.TabIndex = 130;
            cbIsDownFile.Text = "下载超链接附件";
            cbIsDownFile.UseVisualStyleBackColor = true;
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
            cbSimulation.Location = new Point(755, 63);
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
            btnDl.Font = new Font("微软雅黑", 16f, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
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
            Bgw.DoWork += new DoWorkEventHandler(Bgw_DoWork);
            Bgw.ProgressChanged += new ProgressChangedEventHandler(Bgw_ProgressChanged);
            Bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Bgw_RunWorkerCompleted);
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
            bntBack.Font = new Font("微软雅黑", 16f, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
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
            btnCu.Location = new Point(755, 31);
            btnCu.Name = "btnCu";
            btnCu.Size = new Size(214, 26);
            btnCu.TabIndex = 150;
            btnCu.Text = "从浏览器中获取Cookie和UserAgent";
            btnCu.UseVisualStyleBackColor = true;
            // 
            // SiteDownloadPanel
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(groupBox2);
            this.Controls.Add(gbd);
            this.Controls.Add(groupBox1);
            this.Font = new Font("微软雅黑", 12f, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
            this.Name = "Ssg";
            this.Padding = new Padding(8);
            this.Size = new Size(1018, 634);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            gbd.ResumeLayout(false);
            gbd.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
