namespace Tool.Common
{
    /// <summary>
    /// 正则生成器的文字、首页获取的日志、试用版链接处理和日志上传地址。
    /// </summary>
    internal static class Zz
    {
        internal const string Cl = "(?:{0})";
        // 区分大小写
        internal const string Kr = "(?-i:{0})";
        internal const string Wc = "(?-i){0}";
        internal const string Lu = "文本";
        internal const string Wd = "（整体）";
        internal const string Mk = "正则";
        internal const string Xv = "{0}“{1}”{2}";
        internal const string Xj = "添加";
        internal const string Iz = "修改";
        internal const string Vd = "确认{0}";
        internal const string Yr = "正则表达式格式不正确";
        // 接在 ToolTexts.WebsiteFolder 之后
        internal const string Mf = "SearchLinks";
        internal const string Hx = "获取首页失败";
        internal const string Le = "首页不是网页：{0}";
        internal const string Lq = "未知错误";
        internal const string Oj = "target";
        internal const string Oo = "_blank";
        internal const string Dx = "_self";
        // 接在服务器地址之后
        internal const string Zi = "/api/log";
    }
}
