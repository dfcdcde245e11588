/*
 * Turns integer arrays from EncodedData into strings on first access and keeps each result in a
 * static field. Each element p becomes the character (p - a) / b with integer division, using a
 * different pair (a, b) per property. The last two properties use the Decode extension, which
 * applies the same formula with the numbers passed in. Each result is kept for the life of the
 * process, so later reads return the stored string without decoding again.
 */
using System.Linq;

namespace Tool.Models
{
    class EncodedStrings
    {
        private static string _nlText { get; set; }

        internal static string NlText
        {
            get
            {
                // The null check makes the decode run only while nothing is stored; once set, the
                // field is returned as is.
                if (_nlText == null)
                {
                    _nlText = string.Join("", new EncodedData().Us().Select(p => (char)((p - 14) / 17)));
                }
                return _nlText;
            }
        }

        private static string _kcText { get; set; }

        internal static string KcText
        {
            get
            {
                if (_kcText == null)
                {
                    _kcText = string.Join("", new EncodedData().Xv().Select(p => (char)((p - 8) / 2)));
                }
                return _kcText;
            }
        }

        private static string _ukText { get; set; }

        internal static string UkText
        {
            get
            {
                if (_ukText == null)
                {
                    _ukText = string.Join("", new EncodedData().Gj().Select(p => (char)((p - 11) / 10)));
                }
                return _ukText;
            }
        }

        private static string _afText { get; set; }

        internal static string AfText
        {
            get
            {
                if (_afText == null)
                {
                    _afText = string.Join("", new EncodedData().Ng().Select(p => (char)((p - 14) / 23)));
                }
                return _afText;
            }
        }

        private static string _mfText { get; set; }

        internal static string MfText
        {
            get
            {
                if (_mfText == null)
                {
                    _mfText = string.Join("", new EncodedData().Gf().Select(p => (char)((p - 3) / 3)));
                }
                return _mfText;
            }
        }

        private static string _nwText { get; set; }

        internal static string NwText
        {
            get
            {
                if (_nwText == null)
                {
                    _nwText = string.Join("", new EncodedData().Jl().Select(p => (char)((p - 7) / 5)));
                }
                return _nwText;
            }
        }

        private static string _zpText;

        /// <summary>
        /// ?? returns the stored text if present; otherwise the assignment decodes, stores and
        /// yields the text in one expression.
        /// </summary>
        internal static string ZpText => _zpText ?? (_zpText = new EncodedData().Fa().Decode(69, 4));

        private static string _xzText;

        internal static string XzText => _xzText ?? (_xzText = new EncodedData().Aj().Decode(40, 16));

    }

    static class IntArrayDecoder
    {
        /// <summary>
        /// Integer division truncates, so every p from a + k*b up to a + k*b + b - 1 gives char k;
        /// with a = 3 and b = 2, p = 11 gives (11 - 3) / 2 = 4.
        /// </summary>
        internal static string Decode(this int[] its, int a, int b)
        {
            return string.Join("", its.Select(p => (char)((p - a) / b)));
        }
    }
}
