/*
 * Maps nineteen ordinal label names onto ToolTexts members through static getters, with no state
 * of its own and no required call order.
 */
using Tool.Models;
using System.Web;
using DwrUtility;
using Newtonsoft.Json;

namespace Tool.Common
{
    /// <summary>
    /// 工具相关
    /// </summary>
    internal class ResourceNames
    {
        /// <summary>
        /// Each getter forwards a value from ToolTexts unchanged; these names give stable handles to those
        /// values.
        /// </summary>
        internal static string LabelOne
        {
            // Nothing is cached here, so ToolTexts is read again on each access.
            get { return ToolTexts.Ud; }
        }

        /// <summary>
        /// The ordinal names do not follow the order of the ToolTexts member names, so a label's
        /// source is found only by reading its getter.
        /// </summary>
        internal static string LabelTwo
        {
            get { return ToolTexts.Nk; }
        }

        internal static string LabelThree
        {
            get { return ToolTexts.Pd; }
        }

        internal static string LabelFour
        {
            get { return ToolTexts.Tf; }
        }

        internal static string LabelFive
        {
            get { return ToolTexts.Sm; }
        }

        internal static string LabelSix
        {
            get { return ToolTexts.Gw; }
        }

        internal static string LabelSeven
        {
            get { return ToolTexts.Vw; }
        }

        internal static string LabelEight
        {
            get { return ToolTexts.Sk; }
        }

        internal static string LabelNine
        {
            get { return ToolTexts.Wf; }
        }

        internal static string LabelTen
        {
            // Changing the member a getter returns changes the text for every caller of that label
            // at once.
            get { return ToolTexts.Oh; }
        }

        internal static string LabelEleven
        {
            get { return ToolTexts.Wo; }
        }

        internal static string LabelTwelve
        {
            get { return ToolTexts.Zb; }
        }

        internal static string LabelThirteen
        {
            get { return ToolTexts.As; }
        }

        internal static string LabelFourteen
        {
            get { return ToolTexts.Ph; }
        }

        internal static string LabelFifteen
        {
            get { return ToolTexts.Ue; }
        }

        internal static string LabelSixteen
        {
            get { return ToolTexts.Le; }
        }

        internal static string LabelSeventeen
        {
            get { return ToolTexts.Qx; }
        }

        internal static string LabelEighteen
        {
            get { return ToolTexts.Iw; }
        }

        internal static string LabelNineteen
        {
            // LabelNineteen is the last mapping; a new label needs its own getter forwarding
            // another ToolTexts member.
            get { return ToolTexts.Xc; }
        }
    }
}
