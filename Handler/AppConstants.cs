namespace Tool.Handler
{
    /// <summary>
    /// 下载任务的提示文字、文件名和内容类型。
    /// </summary>
    internal static class AppConstants
    {
        internal const string DownloadedFiles = "已下载的文件";
        internal const string FlashFiles = "Flash文件";
        internal const string ScriptFiles = "脚本文件";
        internal const string Pictures = "图片";
        internal const string BackgroundPictures = "背景图片";
        internal const string FontFiles = "字体文件";
        internal const string Saving = "正在保存";
        // 根目录首页，也是报告文件名
        internal const string IndexFileName = "index.html";
        internal const string HtmlContentType = "text/html";
        // DeletePreLink 的选择器
        internal const string RelLinkSelector = "link[rel]";
        internal const string RelAttribute = "rel";
        internal const string UrlError = "处理网址出错";
        // 相对 AppSettings.SaveRoot
        internal const string Gs = "Setting/Account.db";
        // 授权记录库的密码和 DES 密钥：不提供，读取一律失败（未授权）
        internal const string Id = "";
        // 配置备份位置（CmsGateway.Gcv/Cas）
        internal const string Vf = "Setting";
        // 上传地址，接在服务器地址之后
        internal const string Ip = "/api/upload";
        internal const string Pq = "没有可上传的数据";
        internal const string Vk = "服务器没有返回数据";
        internal const string Gd = "服务器返回错误";
        internal const string Nt = "解析服务器返回的数据出错";
    }
}
