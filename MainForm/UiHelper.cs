using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DwrUtility;
using Gma.System.MouseKeyHook;
using WK.Libraries.BetterFolderBrowserNS;
using Tool.Common;
using Tool.Handler;
using Tool.Models;
using DwrUi.Controls;
using Forms = DwrUi.Forms;

namespace Tool.MainForm
{
    internal static class UiHelper
    {
        private const int WmKeyDown = 0x100;
        private const int WmSysKeyDown = 0x104;

        /// <summary>
        /// 设置替换内容显示
        /// </summary>
        /// <param name="s"></param>
        /// <param name="isConv"></param>
        /// <returns></returns>
        internal static string Describe(this string s, bool isConv, bool isMc)
        {
            var str1 = isConv ? MiscTexts.TextWord + (s.Length > 1 ? MiscTexts.WholeNote : "") : MiscTexts.RegexWord;
            var str2 = isMc ? ToolTexts.CaseSensitiveNote : "";
            return string.Format(MiscTexts.ItemDescriptionFormat, str1, s, str2);
        }

        /// <summary>
        /// 获取正则表达式及验证
        /// </summary>
        /// <param name="s"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        internal static bool TryGetCode(this string s, bool isConv, bool isMc, RuleRowType type, int n, out string msg, out string code)
        {
            msg = null;
            // When the count is greater than 1, the input is first wrapped by MiscTexts.NonCapturingGroupFormat before
            // any type-specific formatting is applied.
            if (n > 1)
            {
                s = string.Format(MiscTexts.NonCapturingGroupFormat, s);
            }

            switch (type)
            {
                case RuleRowType.匹配: //文本或正则
                    code = isMc ? string.Format(MiscTexts.CaseSensitiveGroupFormat, s) : s;
                    break;
                case RuleRowType.匹配2: //正则
                    code = s;
                    break;
                case RuleRowType.全文:
                    code = isMc ? string.Format(MiscTexts.CaseSensitivePrefixFormat, s) : s;
                    break;
                default:
                    code = null;
                    break;
            }

            // Regex validation is skipped when isConv is set. The default branch leaves code null,
            // and then IsValidRegex throws NullReferenceException unless isConv skips it.
            if (!isConv && !code.IsValidRegex(out msg)) return false;
            return true;
        }

        #region 验证正则表达式

        internal static bool IsValidRegex(this string s, out string msg)
        {
            try
            {
                // The Regex is built only to check that the pattern parses. Any construction
                // failure returns MiscTexts.BadRegexMessage instead of throwing.
                Regex r = new Regex(s);
                msg = null;
                return true;
            }
            catch (Exception)
            {
                msg = MiscTexts.BadRegexMessage;
                return false;
            }
        }

        #endregion

        #region 设置窗口标题

        /// <summary>
        /// 设置窗口标题
        /// </summary>
        /// <param name="self"></param>
        /// <param name="m"></param>
        internal static void SetTitle(this Forms.BaseForm self, RuleFormTitle m)
        {
            string t = m.Md.Model == null ? MiscTexts.AddWord : MiscTexts.EditWord;
            m.Btn.Text = string.Format(MiscTexts.ConfirmFormat, t);
            self.Text = t;
        }

        #endregion

        #region 判断正则表达式是否匹配网址

        /// <summary>
        /// 判断文本或正则表达式
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        internal static string Cc(this string s)
        {
            if (s.Length <= 1) return "";
            return ToolTexts.WholeNote;
        }

        #endregion

        #region 滚动条处理

        /// <summary>
        /// 获取控件Dictionary
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        internal static Dictionary<string,ControlBounds> GetControlBounds(this Forms.BaseForm self)
        {
            // The form's own entry is added first, under its Name, so a child control with the
            // same name keeps the form's values.
            var d = new Dictionary<string, ControlBounds> { { self.Name, new ControlBounds() { W = self.Width, H = self.Height, X = self.Location.X, Y = self.Location.Y } } };
            CollectControlBounds(d, self.Controls);
            return d;
        }

        /// <summary>
        /// 获取控件结合
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="ccs"></param>
        private static void CollectControlBounds(Dictionary<string, ControlBounds> dict, Control.ControlCollection ccs)
        {
            foreach (Control cc in ccs)
            {
                // Controls with blank names are skipped. When a name appears twice, the first one
                // found in depth-first order wins.
                if (!cc.Name.IsWhiteSpace()&&!dict.ContainsKey(cc.Name))
                {
                    dict.Add(cc.Name, new ControlBounds { W = cc.Width, H = cc.Height, X = cc.Location.X, Y = cc.Location.Y });
                }
                if(cc.HasChildren)
                {
                    CollectControlBounds(dict,cc.Controls);
                }
            }
        }

        /// <summary>
        /// 控件大小处理
        /// </summary>
        /// <param name="c"></param>
        /// <param name="dict"></param>
        /// <param name="aw"></param>
        /// <param name="ah"></param>
        internal static void AddSize(this Control c, Dictionary<string, ControlBounds> dict, int aw, int ah)
        {
            // Sizes are applied as offsets from the recorded originals, not from the current size,
            // so repeated resizes do not accumulate drift. Controls that were never recorded are
            // left unchanged.
            if (!dict.TryGetValue(c.Name, out ControlBounds t)) return;
            c.Size = new Size(t.W + aw, t.H + ah);
        }

        /// <summary>
        /// 位置添加
        /// </summary>
        /// <param name="c"></param>
        /// <param name="dict"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        internal static void AddPoint(this Control c, Dictionary<string, ControlBounds> dict, int x, int y)
        {
            if (dict.TryGetValue(c.Name, out ControlBounds t))
            {
                c.Location = new Point(t.X + x, t.Y + y);
            }
        }

        /// <summary>
        /// 尺寸、位置变化
        /// </summary>
        /// <param name="c"></param>
        /// <param name="dict"></param>
        /// <param name="aw"></param>
        /// <param name="ah"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        internal static void AddSizePoint(this Control c, Dictionary<string, ControlBounds> dict, int aw, int ah, int x, int y)
        {
            if (!dict.TryGetValue(c.Name, out ControlBounds t)) return;
            c.Size = new Size(t.W + aw, t.H + ah);
            c.Location = new Point(t.X + x, t.Y + y);
        }

        #endregion

        #region 默认样式

        /// <summary>
        /// 样式初始化
        /// </summary>
        /// <param name="self"></param>
        /// <param name="m"></param>
        internal static void InitExtractPage(this UserControl self, ExtractControls m)
        {
            ExtractSetup.Apply(self, m);
        }

        /// <summary>
        /// 接口样式
        /// </summary>
        /// <param name="self"></param>
        /// <param name="m"></param>
        internal static void InitJsonExtractPage(this UserControl self, JsonExtractControls m)
        {
            JsonExtractSetup.Apply(self, m);
        }

        #endregion

        #region 下拉框关系控件状态

        /// <summary>
        /// 控件状态
        /// </summary>
        /// <param name="cbx"></param>
        /// <param name="tbx"></param>
        /// <param name="lbl"></param>
        /// <param name="tip"></param>
        internal static void BindCustomRuleInput(this ComboBox cbx, TextBox tbx, Label lbl, Label tip)
        {
            CustomRuleToggle.SetCbxInput(cbx, tbx, lbl, tip);
        }

        #endregion

        #region 默认文本高亮

        /// <summary>
        /// 权限地址默认选中
        /// </summary>
        /// <param name="self"></param>
        internal static void InitUrlBox(this LineTextBox self)
        {
            UrlBoxStyle.Init(self);
        }

        /// <summary>
        /// 域名与节点默认选中
        /// </summary>
        /// <param name="self"></param>
        internal static void InitQueryInputs(this IndexedUrlExportPanel self)
        {
            QueryInputSetup.Bind(new QueryInputControls
            {
                T = self,
                A = self.txtDomain,
                B = self.tbxPi,
                C = self.tbnSearch
            });
        }

        #endregion

        #region UI大小位置与样式

        /// <summary>
        /// 变化同取消结合
        /// </summary>
        /// <param name="self"></param>
        internal static void InitMainWindow(this MainWindow self)
        {
            ToolTipStyle.Apply();
            TrafficStatus.Start(self);
            MainWindowTitle.Apply(self);
        }

        /// <summary>
        /// 事特注册布局
        /// </summary>
        /// <param name="t"></param>
        internal static void RegLayout(this Rsw t)
        {
            Rui.A(new Rgm
            {
                A = t.A,
                B = t.H,
                C = t.C,
                D = t.F,
                E = t.B,
                F = t.E,
                Li = t.I,
                Lh = t.H,
                Lb = t.B,
                Ld = t.D,
                Le = t.E,
                Lg = t.G,
                Lf = t,
                Q = t.Q
            });
        }
        #endregion

        #region 提示框

        /// <summary>
        /// 不带事件的提示框
        /// </summary>
        /// <param name="form"></param>
        /// <param name="msg"></param>
        /// <param name="time"></param>
        internal static void Message<T>(this T form, string msg, int time = 2000) where T : Form
        {
            ShowToast(form, msg, time, Color.FromArgb(245, 108, 108));
        }

        internal static void Success<T>(this T form, string msg, int time) where T : Form
        {
            ShowToast(form, msg, time, Color.FromArgb(103, 194, 58));
        }

        /// <summary>
        /// Shared toast body; the only difference between the callers is the background colour:
        /// reddish for Message, green for Success.
        /// </summary>
        private static void ShowToast<T>(this T form, string msg, int time, Color color) where T : Form
        {
            var tf = Forms.Toast.MakeText(form, msg, time);
            //添加全局鼠标侦听
            var km = Hook.GlobalEvents();
            km.MouseClick += (s, e) => { tf.Close(); };
            //关闭时移除鼠标侦听
            tf.FormClosed += (s, e) => { km.Dispose(); };
            tf.BackColor = color;
            // The call is modal, so the caller waits until the toast closes, either from its own
            // timer or from a click.
            tf.ShowDialog(form);
            tf.Dispose();
        }

        #endregion

        #region 窗口打开与选定位置

        /// <summary>
        /// 打开子窗口
        /// </summary>
        /// <param name="self">父窗口</param>
        /// <param name="form"></param>
        /// <param name="beforeOpen"></param>
        internal static void OpenChild(this UserControl self, Forms.BaseForm form, Action<Forms.BaseForm> beforeOpen = null)
        {
            try
            {
                // Walks up the parent chain to the hosting Form. The walk stops after 1000 steps
                // so that a cyclic or very deep chain cannot loop forever. If no Form is found,
                // nothing opens.
                int n = 0;
                Control c = self;
                while (c != null)
                {
                    n++;
                    if (n > 1000) break;
                    if (c is Form) break;
                    c = c.Parent;
                }

                if (c is Form)
                {
                    // The cast assumes the hosting Form is a BaseForm. Any other Form type throws
                    // here, and the catch swallows it, so the dialog never appears.
                    OpenChild((Forms.BaseForm)c, form, beforeOpen);
                }
            }
            catch (Exception)
            {
                //忽略
            }
        }


        /// <summary>
        /// 打开子窗口
        /// </summary>
        /// <param name="self">父窗口</param>
        /// <param name="form"></param>
        /// <param name="beforeOpen"></param>
        /// <param name="isDispose"></param>
        internal static void OpenChild(this Forms.BaseForm self, Forms.BaseForm form,Action<Forms.BaseForm> beforeOpen=null,bool isDispose=true)
        {
            if (form is UpgradeForm)
            {
                // Only one UpgradeForm dialog may be open at a time: a second request returns at once,
                // before any hook is registered, and the counter goes back down after ShowDialog
                // returns.
                if (_ug > 0) return;
                _ug++;
            }

            var hps = GlobalEvent.A;
            if (hps != null)
            {
                // The hit test for the shared mouse hook. A click inside the child returns true. A
                // click inside the parent shakes the child and also returns true. Any other click
                // returns false. Bounds are inclusive on all four edges, so a point on the right
                // or bottom border still counts.
                var func = new Func<int, int, bool>((x, y) =>
                {
                    if (form == null) return false;
                        int fx = form.Location.X, fx2 = fx + form.Width, fy = form.Location.Y, fy2 = fy + form.Height;
                        if (x >= fx && x <= fx2 && y >= fy && y <= fy2) return true;

                        int bx = self.Location.X, bx2 = bx + self.Width, by = self.Location.Y, by2 = by + self.Height;
                        if (x >= bx && x <= bx2 && y >= by && y <= by2)
                        {
                            form.Shake();
                            return true;
                        }

                        return false;
                    });
                // The hook is added once per opened dialog. Removal is balanced below, and the
                // list is popped in last-in order, so nested dialogs must close in the reverse of
                // the order they opened.
                GlobalEvent.Add();
                if (hps.Mc == null) hps.Mc = new List<Func<int, int, bool>>();
                hps.Mc.Add(func);
            }
            
            form.DimWhenInactive();
            self.SetFormLocation(form);
            beforeOpen?.Invoke(form);
            // This call blocks until the child closes. Everything after it runs only once the
            // dialog has been dismissed.
            form.ShowDialog(self);

            if (form is UpgradeForm)
            {
                _ug--;
            }
            if (isDispose)
            {
                form.Close();
                form.Dispose();
            }
            else
            {
                form.Hide();
                // 只隐藏而没有关闭的模态窗口，Mono 不会重新启用父窗口
                self.Enabled = true;
                // When the form is kept for reuse, it is only hidden, and the parent is raised so
                // focus does not fall to another window.
                self.BringToFront();
            }

            // Removes the callback for the dialog that closed last and releases the hook only when
            // no callback is left. Any exception thrown before this point leaves the callback
            // registered.
            var q = hps?.Mc;
            if(q != null)
            {
                var fc = q.LastOrDefault();
                q.Remove(fc);
                if (q.Count == 0) GlobalEvent.Remove();
            }
        }

        private static int _ug { get; set; }

        /// <summary>
        /// 窗口锁定禁止
        /// </summary>
        /// <param name="self"></param>
        /// <param name="ph"></param>
        internal static bool CheckSystemDrive(this UserControl self, string ph)
        {
            //空白
            if (ph.IsWhiteSpace()) return true;
            var sys = Environment.SystemDirectory;
            if (sys.IsWhiteSpace()) return true;

            var fp = string.Format(NoticeTexts.Qr, AppSettings.DataFolder);
            // Compares only the first character of the system directory with the first character
            // of the chosen path, which is the drive letter. An empty path is handled by the early
            // return above it.
            if (sys.First().ToString().IsEqual(ph.Trim().First().ToString()))
            {
                // The marker file means the warning is shown only once. While it exists, choosing
                // the system drive is allowed. Choosing any other drive deletes the marker, so the
                // warning comes back the next time the system drive is picked.
                if (!File.Exists(fp))
                {
                    var cp = string.Format(NoticeTexts.Ho, sys.First());
                    File.WriteAllText(fp.CreateDirByFilePath(), cp, new System.Text.UTF8Encoding(true));
                    self.OpenChild(new NoticeDialog(cp));
                    // The first time the system drive is chosen, the choice is rejected after the
                    // notice is shown.
                    return false;
                }
            }
            else
            {
                FileHelper.DeleteFile(fp, false);
            }
            return true;
        }

        /// <summary>
        /// 使用禁止
        /// </summary>
        /// <param name="self"></param>
        internal static void WarnSystemDrive(this UserControl self)
        {
            var ph = AppSettings.DataFolder;
            if (ph.IsWhiteSpace()) return;
            var sys = Environment.SystemDirectory;
            if (sys.IsWhiteSpace()) return;

            var fp = string.Format(NoticeTexts.Nq, AppSettings.DataFolder);
            // Same drive-letter check as in CheckSystemDrive, but against the stored path. This method only
            // warns and never blocks.
            if (sys.First().ToString().IsEqual(ph.Trim().First().ToString()))
            {
                if (!File.Exists(fp))
                {
                    var cp = string.Format(NoticeTexts.Iv, sys.First());
                    File.WriteAllText(fp.CreateDirByFilePath(), cp, new System.Text.UTF8Encoding(true));
                    self.OpenChild(new NoticeDialog(cp));
                }
            }
            else
            {
                FileHelper.DeleteFile(fp, false);
            }
        }

        internal static void DimWhenInactive(this Forms.BaseForm form)
        {
            // Dims the title bar while the form is inactive (alpha 200) and restores full opacity
            // on activation. Hovering the mouse over the form reactivates it.
            form.Deactivate += (a, b) => { form.TitleBackColor = Color.FromArgb(200, 27, 123, 210); };
            form.Activated += (a, b) => { form.TitleBackColor = Color.FromArgb(27, 123, 210); };
            form.MouseEnter += (a, b) => { form.Activate(); };
        }

        /// <summary>
        /// 锁定抖动
        /// </summary>
        /// <param name="self"></param>
        internal static void Shake(this Forms.BaseForm self)
        {
            var p = self.Location;
            // Eight moves alternate +8 and -8 pixels from the current position, so the window
            // jitters by 8 px with a 30 ms pause between moves (about 240 ms in total). The
            // original location is restored afterwards. The UI thread is blocked while this runs.
            for (var i = 0; i < 8; i++)
            {
                Point ap = new Point(self.Location.X + (i % 2 == 0 ? 8 : -8), self.Location.Y);
                self.Location = ap;
                System.Threading.Thread.Sleep(30);
            }

            self.Location = p;
            WindowActivator.Activate(self.Handle);
        }

        #endregion

        #region 文本Tip提示

        /// <summary>
        /// 文本框集合提示
        /// </summary>
        /// <param name="tbxs"></param>
        /// <param name="msg"></param>
        internal static void Tip(this List<TextBox> tbxs, string msg)
        {
            foreach (var tbx in tbxs)
            {
                tbx.Tip(msg);
            }
        }

        /// <summary>
        /// 文本提示
        /// </summary>
        /// <param name="tbx"></param>
        /// <param name="msg"></param>
        internal static void Tip(this Control tbx, string msg)
        {
            // Each call adds another handler, so calling Tip twice on the same control shows the
            // tooltip twice per hover.
            tbx.MouseHover += (sender, e) =>
            {
                SharedToolTip.Object.Show(sender, msg);
            };
        }

        /// <summary>
        /// 菜单栏
        /// </summary>
        /// <param name="cbx"></param>
        /// <param name="msg"></param>
        internal static void Tip(this ToolStripMenuItem cbx, string msg)
        {
            cbx.MouseHover += (sender, e) =>
            {
                SharedToolTip.Object.Show(sender, msg);
            };
        }

        /// <summary>
        /// 菜单按钮
        /// </summary>
        /// <param name="tss"></param>
        /// <param name="msg"></param>
        internal static void Tip(this ToolStripDropDownButton tss, string msg)
        {
            tss.MouseHover += (sender, e) =>
            {
                SharedToolTip.Object.Show(sender, msg);
            };
        }

        #endregion

        #region 问号

        /// <summary>
        /// 问号添加
        /// </summary>
        /// <param name="lbl"></param>
        internal static void Tip(this Label lbl)
        {
            lbl.Image = Properties.Resources.tip;
            lbl.ImageAlign = ContentAlignment.MiddleLeft;
            lbl.TextAlign = ContentAlignment.MiddleRight;
            lbl.Text = string.Format(NoticeTexts.Bg, lbl.Text.Trim());
        }

        #endregion

        #region 文本框选定事件

        /// <summary>
        /// 选定文本
        /// </summary>
        /// <param name="lrt"></param>
        internal static void SelectAllText(this LineTextBox lrt, string msg = null)
        {
            lrt.rtb.KeyUp += (sender, e) =>
            {
                // Ctrl+A is handled on key-up, and double-click also selects all. The tooltip
                // always ends with the ToolTexts.SelectAllTip hint, with the caller's text placed above it when given.
                if (e.Control && e.KeyCode == Keys.A)
                {
                    lrt.rtb.SelectAll();
                }
            };
            lrt.rtb.DoubleClick += (sender, e) =>
            {
                lrt.rtb.SelectAll();
            };
            var mt = ToolTexts.SelectAllTip;
            lrt.rtb.Tip(msg.IsWhiteSpace() ? mt : msg + Environment.NewLine + mt);
        }

        /// <summary>
        /// 选定文本
        /// </summary>
        /// <param name="tbx"></param>
        internal static void SelectAllText(this TextBoxBase tbx, string msg = null)
        {
            tbx.KeyUp += (sender, e) =>
            {
                if (e.Control && e.KeyCode == Keys.A)
                {
                    tbx.SelectAll();
                }
            };
            tbx.DoubleClick += (sender, e) =>
            {
                tbx.SelectAll();
            };
            var mt = ToolTexts.SelectAllTip;
            tbx.Tip(msg.IsWhiteSpace() ? mt : msg + Environment.NewLine + mt);
        }

        #endregion

        #region 版权方

        /// <summary>
        /// 添加版权方
        /// </summary>
        /// <param name="ctrl"></param>
        internal static void AddTip(this Control.ControlCollection ctrl)
        {
            // The label is skipped when A10 equals Ns.I.
            if (Gv.A10 == Ns.I) return;
            ctrl.Add(NoteLabel(Tw.Eq));
        }

        private static Label NoteLabel(string txt)
        {
            return new Label
            {
                Anchor = AnchorStyles.Bottom | AnchorStyles.Left,
                AutoSize = true,
                Cursor = Cursors.Default,
                ForeColor = Color.FromArgb(255, 128, 128),
                Location = new Point(0, 563),
                Name = Guid.NewGuid().ToString("N"),
                Size = new Size(113, 12),
                TabIndex = 106,
                Text = txt,
            };
        }

        #endregion

        #region 设置Form在父窗口中间

        /// <summary>
        /// Form窗口中间
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="self"></param>
        /// <param name="form"></param>
        internal static void SetFormLocation<TSelf, T>(this TSelf self, T form) where T : Form where TSelf : Form
        {
            if (self == null || form == null) return;
            form.StartPosition = FormStartPosition.Manual;
            // Centres the child on the parent. Only the top is clamped at 0; x may go negative.
            // For example, a 400-wide parent at x=100 with a 600-wide child gives x=0.
            var x = self.Location.X + (self.Width - form.Width) / 2;
            var y = self.Location.Y + (self.Height - form.Height) / 2;
            if (y < 0) y = 0;
            form.Location = new Point(x, y);
        }
        #endregion

        internal static bool Esc(this Forms.BaseForm form, Message msg, Keys keyData)
        {
            // Reacts only to key-down messages, including system key-down, so Escape closes the
            // form once per press and not again on key-up.
            if (msg.Msg != WmKeyDown && msg.Msg != WmSysKeyDown) return false;
            if (keyData != Keys.Escape) return false;
            form.Close();
            return true;
        }

        /// <summary>
        /// 官网链接带上软件版本号
        /// </summary>
        internal static string WithVersion(this string url)
        {
            return url + (url.Contains("?") ? "&" : "?") + "v=" + AppGlobals.AppVersion;
        }

        internal static void SelectFolder(this TextBox txt)
        {
            var f = new BetterFolderBrowser
            {
                Title = FormTexts.ChooseSaveFolderTitle,
                RootFolder = txt.Text.IsWhiteSpace() ? AppSettings.DataFolder : txt.Text.Trim(),
                Multiselect = false
            };
            if (f.ShowDialog() != DialogResult.OK) return;
            var ffs = f.SelectedFolders;
            if (ffs.Length == 0) return;
            // The chosen folder is created if needed, and the text box changes only when that
            // returns a value.
            var ffc = ffs[0].Trim().CreateDir();
            if (ffc.HasValue()) txt.Text = ffc;
        }
    }
}
