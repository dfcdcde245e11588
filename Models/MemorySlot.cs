namespace Tool.Models
{
    /// <summary>
    /// Seven numbered slots starting at 1, with the names the settings pages use.
    /// </summary>
    internal enum MemorySlot
    {
        Slot1 = 1,

        Slot2 = 2,

        Slot3 = 3,

        Slot4 = 4,

        Slot5 = 5,

        Slot6 = 6,

        Slot7 = 7,

        // 设置页和下载流程的名称
        HtmlrgxM = Slot1,

        HtmlrCpy = Slot2,

        RdinsM = Slot3,

        TkdrpM = Slot4,

        GnfleM = Slot5,

        SjvM = Slot6,

        Qa = Slot7,
    }

    
}
