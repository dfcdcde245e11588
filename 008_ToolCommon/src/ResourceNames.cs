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
        /// Each getter forwards a value from Nz unchanged; these names give stable handles to those
        /// values.
        /// </summary>
        internal static string LabelOne
        {
            get { return Nz.Ud; }
        }

        internal static string LabelTwo
        {
            get { return Nz.Nk; }
        }

        internal static string LabelThree
        {
            get { return Nz.Pd; }
        }

        internal static string LabelFour
        {
            get { return Nz.Tf; }
        }

        internal static string LabelFive
        {
            get { return Nz.Sm; }
        }

        internal static string LabelSix
        {
            get { return Nz.Gw; }
        }

        internal static string LabelSeven
        {
            get { return Nz.Vw; }
        }

        internal static string LabelEight
        {
            get { return Nz.Sk; }
        }

        internal static string LabelNine
        {
            get { return Nz.Wf; }
        }

        internal static string LabelTen
        {
            get { return Nz.Oh; }
        }

        internal static string LabelEleven
        {
            get { return Nz.Wo; }
        }

        internal static string LabelTwelve
        {
            get { return Nz.Zb; }
        }

        internal static string LabelThirteen
        {
            get { return Nz.As; }
        }

        internal static string LabelFourteen
        {
            get { return Nz.Ph; }
        }

        internal static string LabelFifteen
        {
            get { return Nz.Ue; }
        }

        internal static string LabelSixteen
        {
            get { return Nz.Le; }
        }

        internal static string LabelSeventeen
        {
            get { return Nz.Qx; }
        }

        internal static string LabelEighteen
        {
            get { return Nz.Iw; }
        }

        internal static string LabelNineteen
        {
            get { return Nz.Xc; }
        }
    }
}
