namespace Tool.Common
{
    /// <summary>
    /// 授权校验用的数：I 为已授权的状态值（AppGlobals.A10），其余为授权数据的下标。
    /// </summary>
    internal static class Ns
    {
        internal const int E = 1;
        internal const int I = 8;
        internal const int O = 0;
        internal const int Q = 3;
        internal const int R = 5;
        internal const int T = 4;
        internal const int W = 2;
        // 授权等级（AppGlobals.A21）达到它时不再显示升级提示
        internal const int Y = 1;
    }
}
