namespace Tool.Common
{
    /// <summary>
    /// 主窗口各工具的文字：正则生成器、链接搜索、输入页和清除配置用的文件名。
    /// </summary>
    internal static class Nz
    {
        // 次数：任意次
        internal const string Ns = "*";
        internal const string Ba = "匹配任意次（0 次或多次）";
        internal const string Um = "≥0";
        internal const string So = "+";
        internal const string Xi = "匹配 1 次或多次";
        internal const string Qc = "≥1";
        internal const string Ro = "?";
        internal const string Gc = "匹配 0 次或 1 次";
        internal const string Cc = "0~1";
        internal const string Vp = "匹配 {0} 次";
        internal const string Xd = "至少匹配 {0} 次";
        // 生成 {m,n}
        internal const string No = "{{{0},{1}}}";
        internal const string Wu = "匹配 {0} 到 {1} 次";
        internal const string Fk = "{0}~{1}";
        // 非贪婪
        internal const string Xw = "{0}?";
        internal const string Dd = "，尽可能少地匹配";
        internal const string Np = " 非贪婪";
        internal const string Kl = "请输入大于或等于 0 的整数";
        internal const string Rc = "最少次数不能大于最多次数";
        internal const string Rp = "请选择匹配次数";
        internal const string Di = "说明：";
        internal const string Yl = "表达式说明：";
        internal const string Tk = "匹配";
        // 简写时去掉的字
        internal const string Nt = "字符";
        internal const string Xy = "请选择字符类型";
        internal const string Vd = "请选择一个常用正则";
        internal const string Bp = "请至少选择一种字符或填写自定义字符";
        internal const string Fj = "、";
        // 勾选排除时
        internal const string Qd = "除{0}以外的字符";
        internal const string Tr = "{0}中的任一字符";
        internal const string Sp = "非{0}";
        internal const string Hj = "[^{0}]";
        internal const string Vj = "[{0}]";
        internal const string Jx = "^";
        internal const string Bg = "$";
        // 表格中编辑列的列名
        internal const string Ct = "colEdit";
        // 表格中删除列的列名
        internal const string Pt = "colDel";
        internal const string Ym = "（区分大小写）";
        internal const string Nc = "（整体）";
        internal const string Vo = "选择“自定义”后填写识别内容，多个用 | 分隔";
        internal const string Ng = "双击或按 Ctrl+A 全选";
        internal const string Cb = "配置选项";
        internal const string Rx = "清理日志、缓存、设置和已下载的网站";
        internal const string Sv = "正在加载...";
        internal const string Zy = "多个用 | 分隔";
        internal const string Zt = "试用版限制：";
        // 输入页保存的文字，接在 AppSettings.DataFolderTrimmed + PathNames.SettingFolder 之后
        internal const string Ow = "Input/";
        internal const string Io = ".txt";
        internal const string Uk = ".txt";
        // 以下四项相对 AppSettings.DataFolder，由 Clean.ClearConfig 删除
        internal const string Bm = "Setting/Setting.db";
        internal const string Na = "Setting/Tsl.db";
        internal const string Yz = "Setting/Setting.ini";
        internal const string Vv = "Setting/Mode.dat";
        internal const string Ho = "多个关键词用 | 分隔";
        internal const string Gz = "正在查找文件...";
        internal const string Mr = "共找到 {0} 个文件";
        internal const string Rt = "正在搜索 {0}/{1}：{2}";
        // 链接搜索结果目录，接在 AppSettings.DataFolder 之后
        internal const string Js = "Website/";
        internal const string Fr = "{0}/{1}.txt";
        internal const string Xv = "共找到 {0} 个链接，已保存到：{1}";
        internal const string Qw = "/1.txt";
        internal const string Kt = "开始搜索";
        internal const string Ce = "正在搜索...";
        internal const string Gn = "请至少选择一种文件类型";
        internal const string Vb = "文件夹不存在";
        internal const string Zr = "请输入要搜索的关键词";
        // 以下各项只由 ResourceNames.LabelOne…LabelNineteen 转发，这些标签没有调用者；取值为空
        internal const string Ud = "";
        internal const string Nk = "";
        internal const string Pd = "";
        internal const string Tf = "";
        internal const string Sm = "";
        internal const string Gw = "";
        internal const string Vw = "";
        internal const string Sk = "";
        internal const string Wf = "";
        internal const string Oh = "";
        internal const string Wo = "";
        internal const string Zb = "";
        internal const string As = "";
        internal const string Ph = "";
        internal const string Ue = "";
        internal const string Le = "";
        internal const string Qx = "";
        internal const string Iw = "";
        internal const string Xc = "";
    }
}
