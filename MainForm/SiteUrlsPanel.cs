using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DwrUtility;
using Tool.Common;
using Tool.Handler;
using Tool.Models;
using JWT;
using JWT.Serializers;

namespace Tool.MainForm
{
	[ToolboxItem(false)]
	internal class SiteUrlsPanel : UserControl
	{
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

		private const DownloadMode Dt = DownloadMode.GenerateSiteUrls;

		private static ElapsedTimer Tm
		{
			get;
			set;
		}

		/// <summary>
		/// This is static and shared by every instance. The constructor resets it, but only after
		/// the licence check passes.
		/// </summary>
		private static bool Flag
		{
			get;
			set;
		}

		/// <summary>
		/// When AppState.A19 is set, the licence token must carry this machine's McId and an End
		/// later than the current Ticks; either early return leaves the URL box empty and no
		/// session bound.
		/// </summary>
		internal SiteUrlsPanel(string url)
		{
			InitializeComponent();
			if (AppState.A19)
			{
				if (AppState.A15)
				{
					Logger.Log(LogMessages.Pg);
					return;
				}
				TokenRequest tokenRequest = new TokenRequest
				{
					McId = AppState.A7,
					Ticks = AppState.A11
				};
				string[] registrySubKeys = AppState.A8;
				// Ordering by SqlGuid uses SQL Server's GUID byte order, so the fixed indexes
				// below pick the same records whatever order A9 holds them in.
				List<SiteRecord> list = (from p in AppState.A9
				orderby p.Id.ToSqlGuid()
				select p).ToList();
				// The list must hold more records than indexes T and O, or indexing throws.
				string text = list[IndexConstants.T].A;
				string secret = registrySubKeys[IndexConstants.Y + IndexConstants.P] + list[IndexConstants.O].B;
				LicenseToken token = new TokenDecoder(new JsonNetSerializer(), new JwtBase64UrlEncoder()).GetModel<LicenseToken>(text, secret);
				if (token.McId != tokenRequest.McId || token.End <= tokenRequest.Ticks)
				{
					Logger.Log(LogMessages.Gc);
					return;
				}
			}
			tbUrl.Text = url;
			// The reset keeps an earlier run's success from showing for this panel.
			Flag = false;
			CrawlSettingsBinder.Bind(DownloadMode.GenerateSiteUrls, new CrawlSettingsPanel(this, tbUrl)
			{
				BtnBack = bntBack,
				BackControl = () => new UrlEntryPanel(),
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
		/// The button doubles as start and cancel, switched by its caption.
		/// </summary>
		private void BtnClick()
		{
			string text = txtPath.Text.Trim();
			if (text.IsWhiteSpace())
			{
				UiHelper.Message(ParentForm, DownloadPanelMessages.Is, 1000);
				txtPath.Focus();
				return;
			}
			// The save folder is checked or created before any other field, so a bad path blocks
			// both starting and cancelling.
			if (!Directory.Exists(text))
			{
				try
				{
					Directory.CreateDirectory(text);
				}
				catch (Exception)
				{
					UiHelper.Message(ParentForm, DownloadPanelMessages.Ph, 1000);
					txtPath.Focus();
					return;
				}
			}
			if (btnDl.Text == ButtonTexts.Hv)
			{
				// An empty domain only gets the URL's host filled in; the user must click again to
				// start.
				if (string.IsNullOrWhiteSpace(tbDomain.Text))
				{
					// tbUrl must hold an absolute URL. The Uri constructor throws otherwise.
					Uri uri = new Uri(tbUrl.Text.Trim());
					tbDomain.Text = uri.Host;
					tbDomain.Focus();
				}
				else
				{
					try
					{
						// Depth and page limit must parse to positive ints; blank, non-numeric or
						// overflowing text is caught and refocused.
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
					try
					{
						// The timeout only has to parse; zero and negatives pass.
						int.Parse(cbTo.Text);
					}
					catch (Exception)
					{
						// A timeout that doesn't parse is replaced by the default and must be
						// confirmed with another click.
						cbTo.Text = DefaultValues.Xr;
						cbTo.Focus();
						return;
					}
					CrawlRequest crawlRequest = Gst();
					// A13 and A14 are stored before the worker starts so they are set when it
					// reads them.
					AppState.A13 = crawlRequest.A9;
					AppState.A14 = crawlRequest.A11;
					// The caption changes to Qv right after starting, so another click goes to the
					// cancel branch instead of a second start.
					Bgw.RunWorkerAsync(crawlRequest);
					btnDl.Text = ButtonTexts.Qv;
					btnDl.Font = new Font(FontFamily.GenericSansSerif, 10.5f);
					bntBack.Enabled = false;
					Tm = new ElapsedTimer(lbTime);
					new CrawlHandler().ReportStart(crawlRequest.A1.FirstOrDefault(), 5);
				}
			}
			else
			{
				// Disabled so cancel is requested only once.
				AppSettings.E1 = true;
				btnDl.Enabled = false;
			}
		}

		private void Bgw_DoWork(object sender, DoWorkEventArgs e)
		{
			BackgroundRunner.Run(delegate(DoWorkEventArgs p)
			{
				CrawlRequest crawlRequest = (CrawlRequest)p.Argument;
				// An exception from Scs is not caught here, so neither B nor Pl runs.
				JobPreparer.Scs(crawlRequest);
				try
				{
					// Flag is static and stays false if B throws, so completion shows the failure
					// message.
					Flag = CrawlWorker.B(crawlRequest.A1, delegate(ProgressMessage msg, int step)
					{
						Bgw.ReportProgress(step, msg);
					});
				}
				catch (Exception ex)
				{
					Logger.Log(LogMessages.Wb, ex);
				}
				// This runs whether B succeeded, returned false or threw.
				CrawlWorker.Pl(crawlRequest);
			}, e, DownloadMode.GenerateSiteUrls);
		}

		private void Bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			ProgressMessage message = (ProgressMessage)e?.UserState;
			if (message == null)
			{
				return;
			}
			// Type 1 messages carry only a value for DisplayHelper and leave the bar and text
			// alone.
			if (message.Type == 1)
			{
				DisplayHelper.SetVal(message.Progress);
				return;
			}
			int progressPercentage = e.ProgressPercentage;
			// Steps map as 0→0, 1→10, 3→50, 5→90; a step above 5 exceeds the bar's default maximum
			// of 100.
			pgb1.Value = ((progressPercentage == 0) ? 0 : (progressPercentage * 20 - 10));
			txtMsg.Text = message.Message;
			// From step 2 on, cancel is no longer offered.
			if (progressPercentage >= 2)
			{
				btnDl.Enabled = false;
			}
		}

		private void Bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Completion leaves the start button disabled, with only Back enabled.
			btnDl.Enabled = false;
			bntBack.Enabled = true;
			pgb1.Value = 100;
			// Tm is assigned in BtnClick before the worker starts, so it is set here.
			Tm.Stop();
			if (Flag)
			{
				// Wp must hold at least two '|'-separated parts.
				string[] array = ButtonTexts.Wp.Split('|');
				string saveDirPath = SaveLocation.GetSaveDirPath();
				txtMsg.Text = array[0] + Environment.NewLine + array[1] + saveDirPath;
				if (Directory.Exists(saveDirPath))
				{
					ProcessLauncher.Ps(saveDirPath);
					// Sw is appended without a separator, so one of the two parts must supply it.
					string text = saveDirPath + ResultFileNames.Sw;
					if (File.Exists(text))
					{
						ProcessLauncher.Ps(text);
					}
				}
			}
			else
			{
				txtMsg.Text = DownloadPanelMessages.Ep;
			}
			// This runs after both success and failure.
			StartupCheck.ProcessSelectedFile(ProcessLauncher.Ps);
			CompletionHandler.Act();
		}

		private CrawlRequest Gst()
		{
			return CrawlSettingsBinder.GetConfig(DownloadMode.GenerateSiteUrls, new CrawlSettingsPanel(this, tbUrl)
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

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The URL, depth and page-limit boxes are read-only; depth and page limit default to 3 and
		/// 500, so their checks normally pass.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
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
			base.SuspendLayout();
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
			this.groupBox1.Size = new System.Drawing.Size(996, 341);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "生成整站网址";
			this.btnFoeld.Location = new System.Drawing.Point(889, 190);
			this.btnFoeld.Name = "btnFoeld";
			this.btnFoeld.Size = new System.Drawing.Size(80, 25);
			this.btnFoeld.TabIndex = 50;
			this.btnFoeld.Text = "选择文件夹";
			this.btnFoeld.UseVisualStyleBackColor = true;
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(25, 195);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(56, 17);
			this.label15.TabIndex = 125;
			this.label15.Text = "保存地址";
			this.txtPath.Location = new System.Drawing.Point(84, 192);
			this.txtPath.Name = "txtPath";
			this.txtPath.Size = new System.Drawing.Size(799, 23);
			this.txtPath.TabIndex = 40;
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(314, 234);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(20, 17);
			this.label12.TabIndex = 124;
			this.label12.Text = "秒";
			this.cbTo.FormattingEnabled = true;
			this.cbTo.Location = new System.Drawing.Point(238, 230);
			this.cbTo.Name = "cbTo";
			this.cbTo.Size = new System.Drawing.Size(70, 25);
			this.cbTo.TabIndex = 110;
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(179, 234);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(56, 17);
			this.label13.TabIndex = 122;
			this.label13.Text = "下载超时";
			this.tbPn.Location = new System.Drawing.Point(84, 268);
			this.tbPn.Name = "tbPn";
			this.tbPn.ReadOnly = true;
			this.tbPn.Size = new System.Drawing.Size(60, 23);
			this.tbPn.TabIndex = 70;
			this.tbPn.Text = "500";
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(25, 272);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(56, 17);
			this.label9.TabIndex = 93;
			this.label9.Text = "最多页面";
			this.tbDepth.Location = new System.Drawing.Point(84, 230);
			this.tbDepth.Name = "tbDepth";
			this.tbDepth.ReadOnly = true;
			this.tbDepth.Size = new System.Drawing.Size(60, 23);
			this.tbDepth.TabIndex = 60;
			this.tbDepth.Text = "3";
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(25, 234);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(56, 17);
			this.label8.TabIndex = 91;
			this.label8.Text = "最大深度";
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(25, 120);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(56, 17);
			this.label4.TabIndex = 19;
			this.label4.Text = "链接包含";
			this.tbInclude.Location = new System.Drawing.Point(84, 117);
			this.tbInclude.Name = "tbInclude";
			this.tbInclude.Size = new System.Drawing.Size(885, 23);
			this.tbInclude.TabIndex = 20;
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(25, 44);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(56, 17);
			this.label6.TabIndex = 13;
			this.label6.Text = "下载网站";
			this.tbUrl.Location = new System.Drawing.Point(84, 41);
			this.tbUrl.Name = "tbUrl";
			this.tbUrl.ReadOnly = true;
			this.tbUrl.Size = new System.Drawing.Size(885, 23);
			this.tbUrl.TabIndex = 0;
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(25, 158);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 17);
			this.label2.TabIndex = 3;
			this.label2.Text = "排除目录";
			this.tbExpUrl.Location = new System.Drawing.Point(84, 155);
			this.tbExpUrl.Name = "tbExpUrl";
			this.tbExpUrl.Size = new System.Drawing.Size(885, 23);
			this.tbExpUrl.TabIndex = 30;
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(25, 81);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 17);
			this.label1.TabIndex = 1;
			this.label1.Text = "域名范围";
			this.tbDomain.Location = new System.Drawing.Point(84, 78);
			this.tbDomain.Name = "tbDomain";
			this.tbDomain.Size = new System.Drawing.Size(885, 23);
			this.tbDomain.TabIndex = 10;
			this.cbSimulation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSimulation.FormattingEnabled = true;
			this.cbSimulation.Location = new System.Drawing.Point(755, 64);
			this.cbSimulation.Name = "cbSimulation";
			this.cbSimulation.Size = new System.Drawing.Size(214, 25);
			this.cbSimulation.TabIndex = 170;
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(25, 67);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(69, 17);
			this.label5.TabIndex = 10;
			this.label5.Text = "UserAgent";
			this.tbUserAgent.Location = new System.Drawing.Point(103, 64);
			this.tbUserAgent.Name = "tbUserAgent";
			this.tbUserAgent.Size = new System.Drawing.Size(646, 23);
			this.tbUserAgent.TabIndex = 180;
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(25, 36);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(49, 17);
			this.label3.TabIndex = 5;
			this.label3.Text = "Cookie";
			this.tbCookie.Location = new System.Drawing.Point(103, 32);
			this.tbCookie.Name = "tbCookie";
			this.tbCookie.Size = new System.Drawing.Size(646, 23);
			this.tbCookie.TabIndex = 160;
			this.btnDl.Font = new System.Drawing.Font("微软雅黑", 18f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
			this.btnDl.Location = new System.Drawing.Point(819, 19);
			this.btnDl.Name = "btnDl";
			this.btnDl.Size = new System.Drawing.Size(150, 30);
			this.btnDl.TabIndex = 200;
			this.btnDl.Text = "开始下载";
			this.btnDl.UseVisualStyleBackColor = true;
			this.Bgw.WorkerReportsProgress = true;
			this.Bgw.DoWork += new System.ComponentModel.DoWorkEventHandler(Bgw_DoWork);
			this.Bgw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(Bgw_ProgressChanged);
			this.Bgw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(Bgw_RunWorkerCompleted);
			this.txtMsg.Location = new System.Drawing.Point(27, 76);
			this.txtMsg.Multiline = true;
			this.txtMsg.Name = "txtMsg";
			this.txtMsg.ReadOnly = true;
			this.txtMsg.Size = new System.Drawing.Size(942, 60);
			this.txtMsg.TabIndex = 1;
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
			this.lbTime.AutoSize = true;
			this.lbTime.Location = new System.Drawing.Point(473, 37);
			this.lbTime.Name = "lbTime";
			this.lbTime.Size = new System.Drawing.Size(56, 17);
			this.lbTime.TabIndex = 4;
			this.lbTime.Text = "00:00:00";
			this.pgb1.Location = new System.Drawing.Point(27, 55);
			this.pgb1.Name = "pgb1";
			this.pgb1.Size = new System.Drawing.Size(942, 15);
			this.pgb1.TabIndex = 3;
			this.bntBack.Font = new System.Drawing.Font("微软雅黑", 16f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.bntBack.Location = new System.Drawing.Point(27, 19);
			this.bntBack.Name = "bntBack";
			this.bntBack.Size = new System.Drawing.Size(150, 30);
			this.bntBack.TabIndex = 190;
			this.bntBack.Text = "返回上一步";
			this.bntBack.UseVisualStyleBackColor = true;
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
			this.btnCu.Location = new System.Drawing.Point(755, 29);
			this.btnCu.Name = "btnCu";
			this.btnCu.Size = new System.Drawing.Size(214, 26);
			this.btnCu.TabIndex = 150;
			this.btnCu.Text = "从浏览器中获取Cookie和UserAgent";
			this.btnCu.UseVisualStyleBackColor = true;
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			base.Controls.Add(this.groupBox2);
			base.Controls.Add(this.gbd);
			base.Controls.Add(this.groupBox1);
			base.Font = new System.Drawing.Font("微软雅黑", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
			base.Name = "SiteDownloadPanel2";
			base.Padding = new System.Windows.Forms.Padding(8);
			base.Size = new System.Drawing.Size(1018, 634);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.gbd.ResumeLayout(false);
			this.gbd.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
