namespace Tool.Models
{
    /// <summary>
    /// Six numbered slots starting at 1.
    /// </summary>
    internal enum MemorySlot
    {
        Slot1 = 1,

        Slot2 = 2,

        Slot3 = 3,

        Slot4 = 4,

        Slot5 = 5,

        Slot6 = 6,
    }

    
}
