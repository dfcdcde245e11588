namespace Tool.MainForm
{
    /// <summary>
    /// 下载页面的提示文字、主窗口保存模式所用的文件名和密钥。
    /// </summary>
    internal static class Ja
    {
        internal const string Db = "请输入要下载的网址，以 http:// 或 https:// 开头";
        internal const string Nw = "每行输入一个网址";
        internal const string Il = "（试用版只处理前 2 个网址）";
        internal const string Ea = "网址需以 http:// 或 https:// 开头，双击或按 Ctrl+A 全选";
        // 购买页面，接在 Qk.Tn 之后
        internal const string Fc = "buy.html";
        internal const string Gl = "需要登录才能访问的网站，请填写浏览器中的 Cookie";
        internal const string Ik = "保存网页时转换成的编码";
        /// <summary>
        /// Depth counts the levels below the home page.
        /// </summary>
        internal const string Ir = "从首页开始向下抓取的最大层数";
        /// <summary>
        /// Vc and Nm have the same wording as Fs.Fa and Fs.El, without the request to buy.
        /// </summary>
        internal const string Vc = "试用版不能修改最大深度";
        internal const string Ms = "最多下载的网页数量";
        internal const string Nm = "试用版不能修改最多页面";
        internal const string Jm = "模拟浏览器访问时使用的 UserAgent";
        // 上次选择的下载模式，保存在 AppSettings.DataFolderTrimmed + PathNames.SettingFolder 下
        internal const string To = "Mode.dat";
        // 保存下载模式用的 DES 密钥（8 个字符）
        internal const string Ru = "MdSel#21";
    }
}
