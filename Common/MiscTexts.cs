namespace Tool.Common
{
    /// <summary>
    /// 正则生成器的文字、首页获取的日志、试用版链接处理和日志上传地址。
    /// </summary>
    internal static class MiscTexts
    {
        internal const string NonCapturingGroupFormat = "(?:{0})";
        // 区分大小写
        internal const string CaseSensitiveGroupFormat = "(?-i:{0})";
        internal const string CaseSensitivePrefixFormat = "(?-i){0}";
        internal const string TextWord = "文本";
        internal const string WholeNote = "（整体）";
        internal const string RegexWord = "正则";
        internal const string ItemDescriptionFormat = "{0}“{1}”{2}";
        internal const string AddWord = "添加";
        internal const string EditWord = "修改";
        internal const string ConfirmFormat = "确认{0}";
        internal const string BadRegexMessage = "正则表达式格式不正确";
        // 接在 ToolTexts.WebsiteFolder 之后
        internal const string SearchLinksFolder = "SearchLinks";
        internal const string HomePageFailedLog = "获取首页失败";
        internal const string HomePageNotHtmlLog = "首页不是网页：{0}";
        internal const string UnknownErrorText = "未知错误";
        internal const string Oj = "target";
        internal const string Oo = "_blank";
        internal const string Dx = "_self";
        // 接在服务器地址之后
        internal const string LogUploadPath = "/api/log";
    }
}
