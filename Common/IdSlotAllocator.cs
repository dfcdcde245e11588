/*
 * Hands out integer slots from 0 to Total minus 1 and forwards progress reports to the SetValue
 * callback. A report whose State is 0 frees its slot. Get and the removal in SetVal take the same
 * lock over UsedSlots, so two concurrent Get calls cannot return the same slot.
 */
using System;
using System.Collections.Generic;
using Tool.Models;
using DwrUtility;

namespace Tool.Common
{
    internal class IdSlotAllocator
    {
        internal static Action<ProgressDetail> SetValue { get; set; }
        internal static int Total = 27;
        internal static HashSet<int> UsedSlots { get; set; } = new HashSet<int>();
        private static readonly object Obj = new object();
        internal static int Get()
        {
            lock (Obj)
            {
                // Returns the lowest free slot, for example 2 when slots 0, 1 and 3 are taken.
                // When all Total slots are in use it returns -1 and records nothing.
                int result = -1;

                for (int i = 0; i < Total; i++)
                {
                    if (!UsedSlots.Contains(i))
                    {
                        result = i;
                        break;
                    }
                }

                if (result == -1)
                {
                    return result;
                }

                UsedSlots.Add(result);

                return result;
            }
        }
        internal static void SetVal(ProgressDetail pm)
        {
            if (pm.State == 0)
            {
                lock (Obj)
                {
                    UsedSlots.Remove(pm.Slot);
                }
            }

            // The callback runs outside the lock and for every report, whether or not the report
            // freed a slot.
            SetValue?.Invoke(pm);
        }
    }
}
