using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tool.Common;

namespace Tool.MainForm
{
    /// <summary>
    /// 下拉框的选项。绑定的选项以 Key 为值（SelectedValue：枚举的为整数，
    /// 其余为整数的文字）、以 Value 为显示文字；其余是文字选项。
    /// </summary>
    internal static class ComboBoxBinder
    {
        /// <summary>
        /// 绑定选项，选中第一项
        /// </summary>
        private static void Bind<TK>(ComboBox cbx, IEnumerable<KeyValue<TK, string>> items)
        {
            // 页面还没放进窗体时也立即绑定，之后按 SelectedValue 取值、选中才有效
            if (cbx.BindingContext == null) cbx.BindingContext = new BindingContext();
            // The members are set before DataSource so the list is bound with Key as value and
            // Value as text from the start.
            cbx.DisplayMember = "Value";
            cbx.ValueMember = "Key";
            // ToList fixes the sequence once, so a lazy query passed in is enumerated only here.
            cbx.DataSource = items.ToList();
            // An empty list leaves the box with no selection instead of throwing.
            if (cbx.Items.Count > 0) cbx.SelectedIndex = 0;
        }

        /// <summary>
        /// Keys are the number's text, so SelectedValue for these boxes is a string such as "1",
        /// unlike the integer keys from Set&lt;T&gt;.
        /// </summary>
        private static KeyValue<string, string> Kv(int v, string t) => new KeyValue<string, string>(v.ToString(), t);

        /// <summary>
        /// 文字选项，选中第一项
        /// </summary>
        private static void Texts(ComboBox cbx, params string[] items)
        {
            // Setting SelectedIndex to 0 throws on an empty list, so every caller must pass at
            // least one item.
            cbx.Items.Clear();
            cbx.Items.AddRange(items);
            cbx.SelectedIndex = 0;
        }

        /// <summary>
        /// 枚举的各值，显示其说明
        /// </summary>
        internal static void Set<T>(this ComboBox cbx) where T : struct, Enum
        {
            Bind(cbx, EnumHelper.GetValueDescriptionDict<T>().Select(p => new KeyValue<int, string>(p.Key, p.Value)));
        }

        /// <summary>
        /// 链接识别：值为 CustomRuleToggle.CustomValue 时用自定义规则
        /// </summary>
        internal static void SetLink(ComboBox cbx)
        {
            Bind(cbx, new[] { Kv(0, "不识别"), Kv(1, "识别"), Kv(CustomRuleToggle.CustomValue, "自定义规则") });
        }

        /// <summary>
        /// 网页、其他文件下载失败时的链接：1 保留原链接，0 换成本地文件
        /// </summary>
        internal static void SetNl(ComboBox cbx)
        {
            // Keep-original is listed first, so the default selection has the value "1"; the same
            // holds for SetN1 and SetN2.
            Bind(cbx, new[] { Kv(1, "保留原链接"), Kv(0, "链接到本地空白页") });
        }

        /// <summary>
        /// 样式、脚本、字体下载失败时的链接
        /// </summary>
        internal static void SetN1(ComboBox cbx)
        {
            Bind(cbx, new[] { Kv(1, "保留原链接"), Kv(0, "链接到本地空文件") });
        }

        /// <summary>
        /// 图片下载失败时的链接
        /// </summary>
        internal static void SetN2(ComboBox cbx)
        {
            Bind(cbx, new[] { Kv(1, "保留原链接"), Kv(0, "链接到本地空白图片") });
        }

        /// <summary>
        /// 页面结构：与原站一致，或压缩代码
        /// </summary>
        internal static void SetCds(this ComboBox cbx) => Texts(cbx, SourceSiteOption.Same, "压缩代码");

        /// <summary>
        /// 文件结构：与原站一致，或统一保存
        /// </summary>
        internal static void SetSt(this ComboBox cbx) => Texts(cbx, SourceSiteOption.Same, "按类型统一保存");

        /// <summary>
        /// 文件结构：与原站一致，或按类型统一保存（文件都放在设置的文件目录中）
        /// </summary>
        internal static void SetFt(this ComboBox cbx) => Texts(cbx, SourceSiteOption.Same, "按类型统一保存");

        /// <summary>
        /// 编码：与原站一致（不转换）或转换成的编码
        /// </summary>
        internal static void SetEncoding(this ComboBox cbx) => Texts(cbx, ButtonTexts.Si, "utf-8", "gbk", "gb2312", "big5");

        /// <summary>
        /// 批量下载的方式
        /// </summary>
        internal static void SetBat(this ComboBox cbx) => Texts(cbx, BatchModeTexts.MergedDownload, BatchModeTexts.GroupByDomain, BatchModeTexts.OneByOne);

        /// <summary>
        /// 模拟的浏览器；最后一项是自定义（值为空），选中时由用户填写 UserAgent
        /// </summary>
        internal static void SetCb(this ComboBox cbx, TextBox ua)
        {
            cbx.Items.Clear();
            cbx.Items.Add(new ComboItem("Chrome", ClientSettings.UserAgent));
            cbx.Items.Add(new ComboItem("Firefox", "Mozilla/5.0 (Windows NT 10.0; Win64; x64; rv:121.0) Gecko/20100101 Firefox/121.0"));
            cbx.Items.Add(new ComboItem("手机", "Mozilla/5.0 (Linux; Android 13; Pixel 7) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0.0.0 Mobile Safari/537.36"));
            cbx.Items.Add(new ComboItem(FormTexts.CustomUserAgentItem, ""));
            cbx.SelectedIndex = 0;
            // The agent box is filled only when blank, so text a user typed survives a rebind; the
            // first item, Chrome, supplies the value.
            if (ua != null && ua.Text.IsWhiteSpace()) ua.Text = ((ComboItem)cbx.SelectedItem).RealValue;
        }
    }

    /// <summary>
    /// 下拉框的一项：显示文字和实际值。
    /// </summary>
    internal class ComboItem
    {
        internal ComboItem(string text, string realValue)
        {
            Text = text;
            RealValue = realValue;
        }

        public string Text { get; set; }

        public string RealValue { get; set; }

        /// <summary>
        /// The box shows Text because its items are added directly, with no DisplayMember set.
        /// </summary>
        public override string ToString() => Text;
    }
}
