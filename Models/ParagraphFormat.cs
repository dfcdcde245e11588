/*
 * Field-for-field layout of a native paragraph-format record for marshalling. The struct uses
 * default sequential layout, so fields marshal in declaration order, and reordering or retyping
 * any field shifts the offset of every field after it.
 */
using System.Runtime.InteropServices;

namespace Tool.Models
{
    struct ParagraphFormat
    {
        public int cbSize;
        public uint dwMask;
        public short wNumbering;
        public short wReserved;
        public int dxStartIndent;
        public int dxRightIndent;
        public int dxOffset;
        public short wAlignment;
        public short cTabCount;
        /// <summary>
        /// Marshalled inline as a fixed block of 32 ints rather than as a pointer, so it adds 128
        /// bytes to the native size.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public int[] rgxTabs;
        public int dySpaceBefore;
        public int dySpaceAfter;
        public int dyLineSpacing;
        public short sStyle;
        public byte bLineSpacingRule;
        public byte bOutlineLevel;
        public short wShadingWeight;
        public short wShadingStyle;
        public short wNumberingStart;
        public short wNumberingStyle;
        public short wNumberingTab;
        public short wBorderSpace;
        public short wBorderWidth;
        public short wBorders;
    }
}
