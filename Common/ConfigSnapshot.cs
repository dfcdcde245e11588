/*
 * Holds six static text settings copied from a ScanModel and hands one back for each ResourceType.
 * Initialize, also reachable as X, first resets every field from a freshly constructed ScanModel.
 * It copies the given model only when AppGlobals.A19 is set and the model is not null.
 * GetValueForType reads whatever the last Initialize call left, so it must run after Initialize.
 */
using Tool.Models;

namespace Tool.Common
{
    internal class ConfigSnapshot
    {
        private static string Text1 { get; set; }
        private static string Text2 { get; set; }
        private static string Text3 { get; set; }
        private static string Text4 { get; set; }
        private static string Text5 { get; set; }
        private static string Text6 { get; set; }

        /// <summary>Other name of Initialize (文件路径).</summary>
        internal static void X(ScanModel m) => Initialize(m);

        internal static void Initialize(ScanModel m)
        {
            // Resetting first means a rejected or null model never leaves values from an earlier
            // call behind.
            Assign(new ScanModel());

            if (!AppGlobals.A19)
            {
                return;
            }

            if (m == null)
            {
                return;
            }

            Assign(m);
        }
        private static void Assign(ScanModel m)
        {
            Text1 = m.T1;
            Text2 = m.T2;
            Text3 = m.T3;
            Text4 = m.T4;
            Text5 = m.T5;
            Text6 = m.T6;
        }

        /// <summary>
        /// Each listed type maps to one field, and LVHONG and XTAOBAO share Text6. Any other type
        /// returns the empty string, but a mapped field copied as null from the model returns null.
        /// </summary>
        internal static string GetValueForType(ResourceType type)
        {
            string t = string.Empty;
            switch (type)
            {
                case ResourceType.MIPCOM:
                    t = Text2;
                    break;
                case ResourceType.ANTIFASHION:
                    t = Text1;
                    break;
                case ResourceType.MLIANG:
                    t = Text4;
                    break;
                case ResourceType.PAGECHAMPS:
                    t = Text3;
                    break;
                case ResourceType.IXIUXIU:
                    t = Text5;
                    break;
                case ResourceType.LVHONG:
                    t = Text6;
                    break;
                case ResourceType.XTAOBAO:
                    t = Text6;
                    break;
            }

            return t;
        }
    }
}
