namespace Tool.MainForm
{
    /// <summary>
    /// 控件原来的宽高和位置。
    /// </summary>
    internal class ControlBounds
    {
        public int W { get; set; }
        public int H { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
    }
}
