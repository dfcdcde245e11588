using System.Windows.Forms;
using Tool.Common;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary>
    /// 简繁互译：与英中翻译用同一个翻译接口（H1–H3），开启时 H4 为真、H5 为简繁方向。
    /// 两个翻译页只能开启一个（SettingsForm 先写本页，再写英中翻译页）。
    /// </summary>
    internal class ChineseConvertPage : SettingsPage
    {
        internal readonly CheckBox cbxOn;
        internal readonly ComboBox cbxH5;

        public ChineseConvertPage() : base("Str")
        {
            Group("简繁互译");
            cbxOn = Check("开启（下载完成后翻译网页）");
            cbxH5 = Choice("方向", Item((int)TranslationDirection.ZhToCht, "简体翻译繁体"), Item((int)TranslationDirection.ChtToZh, "繁体翻译简体"));
            Note("使用“英中翻译”页中的翻译接口 appid、密钥与速度");
            Done();

            InitData = (t, m, b) =>
            {
                var self = (ChineseConvertPage)t;
                // Checked only when translation is on and H5 holds one of this page's two
                // directions.
                self.cbxOn.Checked = m.H4 && IsOwn(m.H5);
                if (IsOwn(m.H5)) Set(self.cbxH5, m.H5);
            };
            SetValue = (t, m) =>
            {
                var self = (ChineseConvertPage)t;
                if (self.cbxOn.Checked)
                {
                    m.H4 = true;
                    m.H5 = Value(self.cbxH5);
                }
                else if (IsOwn(m.H5))
                {
                    // Turning H4 off only for this page's own direction leaves an English setting
                    // untouched.
                    m.H4 = false;
                }
                return new ConfigResult();
            };
        }

        /// <summary>
        /// Any H5 outside these two directions belongs to the English page.
        /// </summary>
        internal static bool IsOwn(int h5)
        {
            return h5 == (int)TranslationDirection.ZhToCht || h5 == (int)TranslationDirection.ChtToZh;
        }
    }

    /// <summary> 英中翻译：翻译接口的 appid、密钥（H1、H2），速度（H3），开启（H4），方向（H5） </summary>
    internal class TranslatePage : SettingsPage
    {
        internal readonly CheckBox cbxH4;
        internal readonly ComboBox cbxH5;
        internal readonly TextBox tbxH1;
        internal readonly TextBox tbxH2;
        internal readonly ComboBox cbxH3;

        public TranslatePage() : base("Stns")
        {
            Group("英中翻译");
            cbxH4 = Check("开启（下载完成后翻译网页）");
            cbxH5 = Choice("方向", Item((int)TranslationDirection.EnToZh, "英文翻译中文"), Item((int)TranslationDirection.ZhToEn, "中文翻译英文"));
            Group("翻译接口");
            tbxH1 = Input("appid", 300);
            tbxH2 = Input("密钥", 300);
            cbxH3 = Choice("速度", Item(1, "慢（每页间隔 1 秒）"), Item(2, "中（每页间隔 0.1 秒）"), Item(3, "快（每页间隔 0.01 秒）"));
            Note("接口地址为程序设置 ServerUrl 下的 api/trans/vip/translate");
            Done();

            InitData = (t, m, b) =>
            {
                var self = (TranslatePage)t;
                // H4 and H5 are shared, so this box shows H4 only when H5 is an English direction.
                self.cbxH4.Checked = m.H4 && !ChineseConvertPage.IsOwn(m.H5);
                if (!ChineseConvertPage.IsOwn(m.H5)) Set(self.cbxH5, m.H5);
                self.tbxH1.Text = m.H1;
                self.tbxH2.Text = m.H2;
                Set(self.cbxH3, m.H3);
            };
            SetValue = (t, m) =>
            {
                var self = (TranslatePage)t;
                var id = self.tbxH1.Text.Trim();
                var key = self.tbxH2.Text.Trim();
                // 简繁互译页已在本次保存中开启
                var other = m.H4 && ChineseConvertPage.IsOwn(m.H5);
                // This relies on the Chinese page having written H4 and H5 earlier in the same
                // save.
                if (self.cbxH4.Checked && other) return new ConfigResult("简繁互译与英中翻译只能开启一个");
                // The shared appid and key are required whenever either translation is on.
                if ((self.cbxH4.Checked || other) && id.Length == 0) return Fail("请填写翻译接口的 appid", self.tbxH1);
                if ((self.cbxH4.Checked || other) && key.Length == 0) return Fail("请填写翻译接口的密钥", self.tbxH2);
                if (self.cbxH4.Checked)
                {
                    m.H4 = true;
                    m.H5 = Value(self.cbxH5);
                }
                else if (!other)
                {
                    // Left alone when the other page is on, so its H4 stays true.
                    m.H4 = false;
                }
                // The interface settings are written even when both pages are off.
                m.H1 = id;
                m.H2 = key;
                m.H3 = Value(self.cbxH3);
                return new ConfigResult();
            };
        }
    }
}
