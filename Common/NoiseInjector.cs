/*
 * Inserts noise into the text parts of an HTML string while leaving its tags intact. InjectNoise
 * tokenizes the markup through TextProcessor, then walks each text node. At randomly spaced
 * positions it either swaps a character for its entry in a replacement map (mode 0, Pin) or
 * appends a run of control characters after it (mode 1, Char). Len picks the mode and the gap,
 * AppendWithNoise applies the mode, and BuildNoise makes the run. The constructor loads the map
 * and the character pool only for the modes that are enabled.
 */
using DwrUtility.Randoms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Tool.Models;

namespace Tool.Common
{
    internal class NoiseInjector
    {
        internal NoiseInjector(NoiseSettings m)
        {
            HasNoise = m.Pin || m.Char;

            this.Settings = StringExtensions2.Clone(m);

            // The upper bounds P2, C2 and C4 are raised by one on Settings before any draw, and
            // each later RandomHelper.NewValue call passes them as its second argument.
            this.Settings.P2 += 1;
            this.Settings.C2 += 1;
            this.Settings.C4 += 1;

            if (m.Pin)
            {
                ReplacementMap = KeyValueFileReader.ReadKeyValues(AppState.BaseFolder);
            }
            if (m.Char)
            {
                CharPool = LoadCharPool();
            }
        }

        public bool HasNoise { get; set; }

        private NoiseSettings Settings { get; set; }

        private Dictionary<string, string> ReplacementMap { get; set; }

        private List<string> CharPool { get; set; }

        /// <summary>
        /// 获取长度
        /// 获取索引 ⍻随机到谁到谁的索引
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        internal int Len(out int index)
        {
            int i = -1;

            // With neither mode enabled the index stays -1 and int.MaxValue is returned, so
            // InjectNoise copies every text node unchanged because no text is that long.
            if (Settings.Pin && Settings.Char)
            {
                i = RandomHelper.NewValue(0, 2, 0);
            }
            else if (Settings.Pin)
            {
                i = 0;
            }
            else if (Settings.Char)
            {
                i = 1;
            }

            index = i;

            if (i == 0) return RandomHelper.NewValue(Settings.P1, Settings.P2, Settings.P1);
            if (i == 1) return RandomHelper.NewValue(Settings.C1, Settings.C2, Settings.C1);

            return int.MaxValue;
        }

        internal string BuildNoise()
        {
            var m = RandomHelper.NewValue(Settings.C3, Settings.C4, Settings.C3);

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < m; i++)
            {
                if (Settings.Ct)
                {
                    // With Ct set the run is made of NUL characters and CharPool is never read.
                    sb.Append("\x0");
                }
                else
                {
                    var i1 = RandomHelper.NewValue(0, CharPool.Count, 0);

                    sb.Append(CharPool[i1]);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// 获取字符格式的集合
        /// </summary>
        /// <returns></returns>
        internal static List<string> LoadCharPool()
        {
            // Bytes 1–8 and 14–27 (Range(14, 14) ends at 27) are all single-byte ASCII, so
            // decoding yields 22 one-character control strings.
            return Encoding.UTF8.GetString(Enumerable.Range(1, 8)
                .Union(Enumerable.Range(14, 14))
                .Select(p => (byte)p)
                .ToArray())
                .Select(p => p.ToString()).ToList();
        }

        internal string InjectNoise(string s)
        {
            var stx = TextProcessor.Tokenize(ref s, out List<TagPlaceholder> ls);

            foreach (var story in stx)
            {
                var len = Len(out int index);

                if (story.OriginalText.Length < len)
                {
                    story.TranText = story.OriginalText;
                    continue;
                }

                List<char> cs = new List<char>();

                for (int i = 0; i < story.OriginalText.Length; i++)
                {
                    // At each chosen position the character goes through AppendWithNoise and a
                    // fresh mode and gap are drawn. For example, len 3 keeps indexes 0–2, noises
                    // index 3, and a gap of 4 puts the next noise at index 7. A gap of 0 sets len
                    // to the current i, which is never reached again, so injection stops for the
                    // rest of that node.
                    if (i == len)
                    {
                        //固定插入
                        AppendWithNoise(ref cs, story.OriginalText[i], index);
                        var l = Len(out index);
                        len = i + l;
                    }
                    else
                    {
                        //保留文章
                        cs.Add(story.OriginalText[i]);
                    }
                }
                story.TranText = string.Join("", cs);
            }
            TextProcessor.RestorePlaceholders(ref s, stx, ls, p => $"{StringResources.DecodedText009}{p.TranText}{StringResources.DecodedText010}");

            return s;
        }

        internal void AppendWithNoise(ref List<char> cs, char c, int index)
        {
            if (index == 0)
            {
                if (ReplacementMap.TryGetValue(c.ToString(), out string o))
                {
                    cs.AddRange(o.ToCharArray());
                }
                else
                {
                    // A character with no map entry is kept and followed by a space.
                    cs.Add(c);
                    cs.Add(' ');
                }
            }
            else if (index == 1)
            {
                cs.Add(c);

                cs.AddRange(BuildNoise().ToArray());
            }
            else
            {
                cs.Add(c);
            }
        }
    }
}
