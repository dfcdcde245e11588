namespace Tool.MainForm
{
    /// <summary>
    /// 设置页面的提示文字。
    /// </summary>
    internal static class TipTexts
    {
        internal const string Af = "点击查看帮助";
        // 帮助页地址，只指向本机
        internal const string Tc = "http://127.0.0.1/help/{0}";
        /// <summary>
        /// Ey, Kl and Mz belong to the keyword link settings. Mz expects one keyword per line.
        /// </summary>
        internal const string Ey = "关键词要链接到的网址";
        internal const string Kl = "请填写链接地址";
        internal const string Mz = "请填写关键词，每行一个";
        // {0}、{1} 为换行
        internal const string Zy = "下载失败，可能的原因：{0}1. 网站需要登录或有访问限制；{1}2. 网址无法访问，请先在浏览器中确认。";
    }
}
