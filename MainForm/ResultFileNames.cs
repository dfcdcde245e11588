namespace Tool.MainForm
{
    /// <summary>
    /// 结果文件名和识别规则的提示。
    /// </summary>
    internal static class ResultFileNames
    {
        // 批量文件下载结果汇总的标题
        internal const string Ks = "下载结果";
        internal const string Lb = "请填写自定义识别内容";
        // 接在保存目录之后：生成整站网址写出的网址列表（UrlListWriter，ReportTexts.UrlListFile）
        internal const string Sw = "/urls.txt";
    }
}
