namespace Tool.Common
{
    /// <summary>
    /// 授权校验未通过和下载出错时写入日志的文字。
    /// </summary>
    internal static class LogMessages
    {
        internal const string Bn = "离线状态，授权校验未通过（1）";
        internal const string Dx = "离线状态，授权校验未通过（2）";
        internal const string Ud = "离线状态，授权校验未通过（3）";
        internal const string Vd = "离线状态，授权校验未通过（4）";
        internal const string Pl = "离线状态，授权校验未通过（5）";
        internal const string Dr = "授权信息校验未通过（1）";
        internal const string Wu = "授权信息校验未通过（2）";
        internal const string Yq = "授权信息校验未通过（3）";
        internal const string Ys = "授权信息校验未通过（4）";
        internal const string Ne = "授权信息校验未通过（5）";
        internal const string Mh = "授权令牌无效或已过期（1）";
        internal const string Gc = "授权令牌无效或已过期（2）";
        internal const string Hg = "授权令牌无效或已过期（3）";
        internal const string Pg = "授权已过期或处于离线状态（1）";
        internal const string Wt = "授权已过期或处于离线状态（2）";
        internal const string Wb = "下载出错";
    }
}
