using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DwrUi.Forms;
using DwrUtility;
using Tool.Common;
using Tool.Handler;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary>
    /// 界面参数模块
    /// </summary>
    class CrawlSettingsBinder
    {
        /// <summary>
        /// 绑定事件
        /// </summary>
        internal static void Bind(DownloadMode dte,CrawlSettingsPanel m)
        {
            //返回按钮_点击事件
            if (m.BtnBack!=null)
            {
                m.BtnBack.Image = Properties.Resources.back2;
                m.BtnBack.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
                m.BtnBack.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                m.BtnBack.TextImageRelation = TextImageRelation.ImageBeforeText;
                m.BtnBack.Click += (a, b) =>
                {
                    if (m.Ebb != null)
                    {
                        // Replacing the whole control set is what navigates back; the page built
                        // by Ebb becomes the only child of Self. If Ebb is null the click does
                        // nothing.
                        m.Self.Controls.Clear();
                        m.Self.Controls.Add(m.Ebb());
                    }
                };
            }
            //设置ToolTip提示文案
            if (!Gv.A19)
            {
                if (m.Urls is RichTextBox richTextBox)
                {
                    if (dte == DownloadMode.BatchPageDownload)
                    {
                        richTextBox.Tip(ToolTexts.Zt + Qk.He);
                    }
                    else if (dte == DownloadMode.BatchFileDownload)
                    {
                        richTextBox.Tip(Ea.Pp);
                    }
                    else if (dte == DownloadMode.BatchSiteDownload)
                    {
                        richTextBox.Tip(ToolTexts.Zt + Qk.Ar);
                    }
                }
            }
            if (!Deh.A19)
            {
                var tip = Fs.Kf;
                if (m.Include != null) m.Include.Tip(tip);
                if (m.UserAgent != null) m.UserAgent.Tip(tip);
                if (m.Cookie != null) m.Cookie.Tip(tip);
            }
            if (m.Depth != null)
            {
                m.Depth.ReadOnly = true;
                m.Depth.MaxLength = 7;
            }

            if (m.Pn != null)
            {
                m.Pn.ReadOnly = true;
                m.Pn.MaxLength = 7;
            }

            m.Cds?.SetCds();
            m.St?.SetSt();
            m.Ft?.SetFt();
            m.Simulation?.SetCb(m.UserAgent);
            m.Encoding?.SetEncoding();
            m.To?.Set<IntervalSeconds>();
            m.Bat?.SetBat();

            DefaultValueLoader.Load(new DefaultValueControls
            {
                A = m.Depth,
                B = m.Pn,
                C = m.Cds,
                D = m.St,
                E = m.Encoding,
                F = m.To,
                G = m.ToOutSite,
                H = m.IsDownFile,
                J = m.DirPath,
                K = m.Ft,
            });

            // Saved options are looked up by the same key GetConfig saves under, so they only come back
            // when the URL text (and, for multiline input, the set of non-blank lines) matches.
            // When nothing is stored, ds is null and every field keeps its default.
            var ds = SavedInputStore.Load<CrawlOptions>(Key(m.Urls, dte));
            if (m.Domain != null)
            {
                m.Domain.Tip(ToolTexts.PipeSeparatedTip);
                if (ds != null) m.Domain.Text = ds.Domain;

                if (m.Domain.Text.IsWhiteSpace())
                {
                    // With no saved domain, the first non-blank URL line gives one. For multiline
                    // input with only blank lines, url is null and the field stays empty.
                    var url = m.Urls.Multiline ? m.Urls.Lines.FirstOrDefault(p => !p.IsWhiteSpace()) : m.Urls.Text.Trim();
                    if (url != null) m.Domain.Text = SharedState.C.A13 ? WebResourceHelper.GetDomainName(url) : url.ToUri().Host;
                }
            }
            if (m.Include != null)
            {
                m.Include.Tip(ToolTexts.PipeSeparatedTip);
                if (ds != null) m.Include.Text = ds.IncludeUrl;
            }
            if (m.ExpUrl != null)
            {
                m.ExpUrl.Tip(ToolTexts.PipeSeparatedTip);
                if (ds != null) m.ExpUrl.Text = ds.ExpUrl;
            }
            if (m.Depth != null)
            {
                if (Gv.A19) m.Depth.Tip(Ja.Ir);
                else
                {
                    m.Depth.Tip(Ja.Vc);
                    m.Depth.Click += (s, e) => { m.Self.ParentForm.Message(Fs.Fa, 3000); };
                }
                if (ds != null) m.Depth.Text = ds.Depth.ToString();
            }
            if (m.Pn != null)
            {
                if (Gv.A19) m.Pn.Tip(Ja.Ms);
                else
                {
                    m.Pn.Tip(Ja.Nm);
                    m.Pn.Click += (s, e) => { m.Self.ParentForm.Message(Fs.El, 3000); };
                }
                if (ds != null) m.Pn.Text = ds.Pn.ToString();
            }

            if (m.Cds != null)
            {
                m.Cds.Tip(DownloadOptionTips.Lw);
                if (ds != null) m.Cds.SelectedIndex = ds.Cds ? 1 : 0;
            }

            if (m.St != null)
            {
                m.St.Tip(Fs.Ul);
                if (ds != null) m.St.SelectedIndex = ds.St ? 1 : 0;
            }
            if (m.Ft != null)
            {
                if (ds != null) m.Ft.SelectedIndex = ds.Ft ? 1 : 0;
            }

            if (m.Cookie != null)
            {
                m.Cookie.Tip(Ja.Gl);
                if (ds != null) m.Cookie.Text = ds.Cookie;
                else if (Gv.A19)
                {
                    var t = SharedState.C?.A12;
                    if (!t.IsWhiteSpace() && t.TryParseHeaders(out var hds, out _))
                    {
                        // Find on a list of key/value pairs returns a default pair when no Cookie
                        // header exists, so the cookie box can be set to null here.
                        var hds1 = hds.Find(p => p.Key.IsEqual("Cookie"));
                        m.Cookie.Text = hds1.Value;
                    }
                }
            }

            if (m.Simulation != null)
            {
                m.Simulation.Tip(Ja.Jm);
                if (ds != null) m.Simulation.Text = ds.UserAgentSelected;
                if (m.UserAgent != null)
                {
                    m.UserAgent.TextChanged += (s, e) =>
                    {
                        var text = ((TextBox) s).Text;
                        if (!text.IsWhiteSpace())
                        {
                            // When no preset's RealValue matches the typed agent, the last item is
                            // selected, so the list is expected to end with a custom entry.
                            var index = m.Simulation.Items.Count - 1;
                            for (var i = 0; i < m.Simulation.Items.Count; i++)
                            {
                                if (((ComboItem) m.Simulation.Items[i]).RealValue.IsEqual(text))
                                {
                                    index = i;
                                    break;
                                }
                            }

                            m.Simulation.SelectedIndex = index;
                            // Setting SelectedIndex fires SelectedIndexChanged, which overwrites
                            // UserAgent with the preset value (empty for the last item). Writing
                            // the typed text back here restores it. That write raises TextChanged
                            // again, which then selects the same index, so SelectedIndexChanged
                            // does not fire a second time.
                            m.UserAgent.Text = text;
                        }
                    };
                    m.Simulation.SelectedIndexChanged += (a, b) =>
                    {
                        var ci = (ComboItem) ((ComboBox) a).SelectedItem;
                        // A preset with an empty value clears the box and moves focus to it so the
                        // user can type an agent.
                        m.UserAgent.Text = ci.RealValue;
                        if (string.IsNullOrWhiteSpace(ci.RealValue)) m.UserAgent.Focus();
                    };
                }
            }
            if (m.UserAgent != null)
            {
                m.UserAgent.Tip(Ja.Jm);
                if (ds != null) m.UserAgent.Text = ds.UserAgent;
                else if (Gv.A19)
                {
                    var t = SharedState.C?.A12;
                    if (!t.IsWhiteSpace() && t.TryParseHeaders(out var hds, out _))
                    {
                        var hds1 = hds.Find(p => p.Key.IsEqual("User-Agent"));
                        if (hds1.Value != null) m.UserAgent.Text = hds1.Value;
                    }
                }
            }
            if (m.Pgb1 != null) m.Pgb1.Tip(NoticeTexts.Hp);
            if (m.Pgb2 != null) m.Pgb2.Tip(NoticeTexts.Na);
            if (m.Encoding != null)
            {
                m.Encoding.Tip(Ja.Ik);
                if (ds != null)
                {
                    m.Encoding.SelectedValue = ds.Encoding;
                    m.Encoding.Text = ds.Encoding;
                }
            }
            if (m.ToOutSite != null)
            {
                m.ToOutSite.Tip($"{DownloadOptionTips.Up}\r\n{DownloadOptionTips.Lx}");
                if (ds != null) m.ToOutSite.Checked = ds.ToOutSite;
            }

            if (m.IsDownFile != null)
            {
                m.IsDownFile.Tip(DownloadOptionTips.Ha);
                if (ds != null) m.IsDownFile.Checked = ds.IsDf;
            }
            if (m.To != null)
            {
                m.To.Tip(DownloadOptionTips.Bm);
                if (ds != null)
                {
                    m.To.SelectedValue = ds.To;
                    m.To.Text = ds.To.ToString();
                }
            }
            if (m.DirPath != null)
            {
                if (ds != null) m.DirPath.Text = ds.DirPath;
                m.DirPath.TextChanged += (s, e) => UiHelper.CheckSystemDrive(m.Self, m.DirPath.Text);
            }
            if (m.Bat != null)
            {
                m.Bat.Tip(string.Join("\r\n", Ea.Eh.Split('|')));
                if (ds != null) m.Bat.Text = ds.Bat;
            }

            if (m.WidthFrom != null && ds != null) m.WidthFrom.Text = ds.WidthFrom.ToString();
            // A stored upper bound of zero or less is shown as the FormTexts.Aw text rather than as a
            // number. The same applies to height, and to size with FormTexts.Jc.
            if (m.WidthTo != null && ds != null) m.WidthTo.Text = ds.WidthTo <= 0 ? FormTexts.Aw : ds.WidthTo.ToString();

            if (m.HeightFrom != null && ds != null) m.HeightFrom.Text = ds.HeightFrom.ToString();
            if (m.HeightTo != null && ds != null) m.HeightTo.Text = ds.HeightTo <= 0 ? FormTexts.Aw : ds.HeightTo.ToString();

            if (m.SizeFrom != null && ds != null) m.SizeFrom.Text = ds.SizeFrom.ToString();
            if (m.SizeTo != null && ds != null) m.SizeTo.Text = ds.SizeTo <= 0 ? FormTexts.Jc : ds.SizeTo.ToString();

            if (m.Dbg != null && ds != null) m.Dbg.Checked = ds.Dbg;

            //获取cookie与userAgent
            if (m.BtnCu != null)
            {
                m.BtnCu.Click += (a, b) =>
                {
                    // Like the domain fallback, the first non-blank line; when a multiline box has
                    // none, url is null and the cookie form opens with an empty address.
                    var url = m.Urls.Multiline ? m.Urls.Lines.FirstOrDefault(p => !p.IsWhiteSpace()) : m.Urls.Text.Trim();
                    var form = new CookieFetchForm(url, (cookie, ua) =>
                    {
                        if (m.Simulation != null) m.Simulation.Text = FormTexts.CustomUserAgentItem;
                        if (m.Cookie != null) m.Cookie.Text = cookie;
                        if (m.UserAgent != null) m.UserAgent.Text = ua;
                    });
                    m.Self.OpenChild(form, f =>
                    {
                        var ssForm = System.Windows.Forms.Screen.GetWorkingArea(m.Self);
                        form.Width = ssForm.Width;
                        form.Height = ssForm.Height;
                        f.StartPosition = FormStartPosition.CenterScreen;
                    });
                };
            }
            if (m.BtnFoled != null)
            {
                m.BtnFoled.Click += (a, b) =>
                {
                    if (m.DirPath != null) UiHelper.SelectFolder(m.DirPath);
                };
            }
            //设置参数可见性
            if (Gv.A19)
            {
                if (m.Depth != null) m.Depth.ReadOnly = false;
                if (m.Pn != null) m.Pn.ReadOnly = false;
            }
            else
            {
                // When Gv.A19 is false, the depth and page-count boxes are overwritten with the
                // first two '|'-separated entries of Eb.Nk, replacing any restored values. Empty
                // entries are dropped before indexing.
                var lnms = Eb.Nk.Split(new[] {"|"}, StringSplitOptions.RemoveEmptyEntries);
                if (m.Depth != null)
                {
                    m.Depth.Text = lnms[0];
                    m.Depth.ReadOnly = true;
                }

                if (m.Pn != null)
                {
                    m.Pn.Text = lnms[1];
                    m.Pn.ReadOnly = true;
                }
            }

            if (Gv.A19)
            {
                if (m.WidthFrom != null) m.WidthFrom.ReadOnly = false;
                if (m.WidthTo != null) m.WidthTo.ReadOnly = false;

                if (m.HeightFrom != null) m.HeightFrom.ReadOnly = false;
                if (m.HeightTo != null) m.HeightTo.ReadOnly = false;

                if (m.SizeFrom != null) m.SizeFrom.ReadOnly = false;
                if (m.SizeTo != null) m.SizeTo.ReadOnly = false;
            }
            else
            {
                if (m.WidthFrom != null)
                {
                    m.WidthFrom.Tip(FormTexts.Tg);
                    m.WidthFrom.ReadOnly = true;
                    m.WidthFrom.Text = FormTexts.Ql;
                }

                if (m.WidthTo != null)
                {
                    m.WidthTo.Tip(FormTexts.Tg);
                    m.WidthTo.ReadOnly = true;
                    m.WidthTo.Text = FormTexts.Aw;
                }

                if (m.HeightFrom != null)
                {
                    m.HeightFrom.Tip(FormTexts.Tg);
                    m.HeightFrom.ReadOnly = true;
                    m.HeightFrom.Text = FormTexts.Ql;
                }

                if (m.HeightTo != null)
                {
                    m.HeightTo.Tip(FormTexts.Tg);
                    m.HeightTo.ReadOnly = true;
                    m.HeightTo.Text = FormTexts.Aw;
                }

                if (m.SizeFrom != null)
                {
                    m.SizeFrom.Tip(FormTexts.Tg);
                    m.SizeFrom.ReadOnly = true;
                    m.SizeFrom.Text = FormTexts.Ql;
                }

                if (m.SizeTo != null)
                {
                    m.SizeTo.Tip(FormTexts.Tg);
                    m.SizeTo.ReadOnly = true;
                    m.SizeTo.Text = FormTexts.Jc;
                }
            }

            if (m.BtnDl != null)
            {
                m.BtnDl.Image = Properties.Resources.start;
                m.BtnDl.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
                m.BtnDl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                m.BtnDl.TextImageRelation = TextImageRelation.ImageBeforeText;
                m.BtnDl.Click += (a, b) =>
                {
                    // Download only starts once UiHelper.CheckSystemDrive accepts the folder; otherwise focus
                    // returns to the folder box.
                    if (m.DirPath != null && !UiHelper.CheckSystemDrive(m.Self, m.DirPath.Text))
                    {
                        m.DirPath.Focus();
                        return;
                    }

                    m.Edl?.Invoke();
                };
            }

            if (m.BtnAu != null)
            {
                m.BtnAu.Text = Tz.Nd;
                m.BtnAu.Tip(Tz.Ru);
                // The button's Tag keeps the chosen file path together with the list read from it.
                // GetConfig later merges that list into the URLs, and Tag is cleared when the pick is
                // cancelled.
                var invoke = new Action<string>(ph =>
                {
                    if (!Gv.A19) return;
                    var list = TextFileReader.Rtl(ph);
                    m.BtnAu.Text = string.Format(Tz.Sb, list.Count);
                    m.BtnAu.Tag = new KeyValue<string, List<string>>(ph, list);
                });
                m.BtnAu.Click += (s, e) =>
                {
                    if (!Gv.A19)
                    {
                        m.BtnAu.Text = Tz.Nk;
                        m.BtnAu.Enabled = false;
                        return;
                    }

                    ShellTools.Stp(out var ph);
                    if (ph == null)
                    {
                        m.BtnAu.Text = Tz.Nd;
                        m.BtnAu.Tag = null;
                        return;
                    }

                    invoke(ph);
                };
                // A saved list file is only reloaded when it still exists on disk.
                if (ds != null && ds.Fs.HasValue() && System.IO.File.Exists(ds.Fs))
                {
                    invoke(ds.Fs);
                }
            }
        }

        /// <summary>
        /// 根据当前主窗体的数据返回参数实体模型
        /// </summary>
        /// <returns>返回模型</returns>
        internal static CrawlConfig GetConfig(DownloadMode dte, CrawlSettingsPanel m)
        {
            var ds = new CrawlOptions();
            if (m.Urls != null)
            {
                // Urls must be present for any later step that reads ds.Url, such as the domain
                // fallback and the merge of the list from BtnAu.
                if (!m.Urls.Multiline) ds.Url = new List<string> {m.Urls.Text.Trim()};
                else ds.Url = m.Urls.Lines.Where(p => !p.IsWhiteSpace()).ToList();
            }

            if (m.BtnAu?.Tag != null)
            {
                if (m.BtnAu.Tag is KeyValue<string, List<string>> keyValue)
                {
                    if (keyValue.Value?.Count > 0)
                    {
                        // Entries from the chosen file are appended only when not already present,
                        // compared case-insensitively. For example, with "A.com" typed and the
                        // file holding "a.com" and "b.com", only "b.com" is added.
                        var hs = keyValue.Value.Except(ds.Url, p => p.ToLower(), p => p.ToLower());
                        ds.Url.AddRange(hs);
                        ds.Fs = keyValue.Key;
                    }
                }
            }
            if (m.Domain != null)
            {
                // With no address to take it from, a blank domain stays blank.
                ds.Domain = string.IsNullOrWhiteSpace(m.Domain.Text) && ds.Url.Count > 0
                    ? WebResourceHelper.GetDomainName(ds.Url.First())
                    : m.Domain.Text.Trim();
            }

            if (m.Include != null) ds.IncludeUrl = m.Include.Text.Trim();
            if (m.ExpUrl != null) ds.ExpUrl = m.ExpUrl.Text.Trim();
            if (m.Depth != null) ds.Depth = m.Depth.Text.Trim().ToInt();
            if (m.Pn != null) ds.Pn = m.Pn.Text.Trim().ToInt();
            // A combo holding anything other than SourceSiteOption.Same maps to true, so Bind's SelectedIndex 1
            // must be the option that differs from SourceSiteOption.Same.
            if (m.Cds != null) ds.Cds = m.Cds.Text.Trim() != SourceSiteOption.Same;
            if (m.St != null) ds.St = m.St.Text.Trim() != SourceSiteOption.Same;
            if (m.Ft != null) ds.Ft = m.Ft.Text.Trim() != SourceSiteOption.Same;
            if (m.Cookie != null) ds.Cookie = m.Cookie.Text.Trim();
            if (m.Simulation != null) ds.UserAgentSelected = m.Simulation.Text;
            if (m.UserAgent != null) ds.UserAgent = m.UserAgent.Text.Trim();
            if (m.Encoding != null) ds.Encoding = string.IsNullOrWhiteSpace(m.Encoding.Text) ? HtmlNames.DefaultEncoding : m.Encoding.Text.Trim();
            if (m.ToOutSite != null) ds.ToOutSite = m.ToOutSite.Checked;
            if (m.IsDownFile != null) ds.IsDf = m.IsDownFile.Checked;
            if (m.To != null) ds.To = m.To.Text.Trim().ToInt();
            if (m.DirPath != null) ds.DirPath = m.DirPath.Text.Trim();
            if (m.Bat != null) ds.Bat = m.Bat.Text.Trim();

            if (m.WidthFrom != null) ds.WidthFrom = m.WidthFrom.Text.Trim().ToInt();
            if (m.WidthTo != null) ds.WidthTo = m.WidthTo.Text.Trim().ToInt();

            if (m.HeightFrom != null) ds.HeightFrom = m.HeightFrom.Text.Trim().ToInt();
            if (m.HeightTo != null) ds.HeightTo = m.HeightTo.Text.Trim().ToInt();

            if (m.SizeFrom != null) ds.SizeFrom = m.SizeFrom.Text.Trim().ToInt();
            if (m.SizeTo != null) ds.SizeTo = m.SizeTo.Text.Trim().ToInt();

            if (m.Dbg != null) ds.Dbg = m.Dbg.Checked;

            if (ds.Encoding.IsWhiteSpace()) ds.Encoding = HtmlNames.DefaultEncoding;

            // The key is built from the control text rather than ds.Url, so URLs merged in from
            // the file are not part of it.
            var key = Key(m.Urls, dte);
            SavedInputStore.Save(ds, key);

            return CrawlWorkflow.GetSetting(ds, (CrawlMode)dte);
        }

        /// <summary>
        /// Builds the storage key as the numeric dte, an underscore, then the URL text. Multiline
        /// non-blank lines are sorted before serializing, so line order does not change the key,
        /// although blank lines and case do.
        /// </summary>
        internal static string Key(TextBoxBase tbUrl, DownloadMode dte)
        {
            if (tbUrl.Multiline)
            {
                var url = tbUrl.Lines.Where(p => !p.IsWhiteSpace()).OrderBy(p => p).ToSerialize();
                return $"{(int) dte}_{url}";
            }
            else
            {
                var url = tbUrl.Text.Trim();
                return $"{(int) dte}_{url}";
            }
        }
    }
}
