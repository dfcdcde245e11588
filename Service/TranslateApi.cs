namespace Tool.Service
{
    /// <summary>
    /// 翻译接口的地址、表单参数名和提示文字；地址取自程序设置 ServerUrl。
    /// </summary>
    internal static class TranslateApi
    {
        // 翻译接口：程序设置 ServerUrl 下的 api/trans/vip/translate（只读一次设置）
        internal static readonly string Url = Tool.Common.WebResourceHelper.GetConfigValue("ServerUrl").TrimEndSlash() + "/api/trans/vip/translate";
        // 待翻译文本
        internal const string QueryParam = "q";
        /// <summary>
        /// Names of the source and target language fields.
        /// </summary>
        internal const string FromParam = "from";
        internal const string ToParam = "to";
        /// <summary>
        /// Fields that identify the caller and sign the request.
        /// </summary>
        internal const string AppIdParam = "appid";
        internal const string SaltParam = "salt";
        internal const string SignParam = "sign";
        /// <summary>
        /// Goes before the reason when a translation fails; it ends in a full-width colon.
        /// </summary>
        internal const string FailurePrefix = "翻译失败：";
        // 测试代理时页面应包含的内容
        internal const string ProxyTestMarker = "<html";
    }
}
