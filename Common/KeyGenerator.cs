/*
 * Fills static fields on AppGlobals. All builds two key strings from CharCodeSource integer
 * sequences, and GenerateKey stores a caller-supplied array.
 */
using Tool.Models;
using System.Linq;

namespace Tool.Common
{
    /// <summary>
    /// 密钥
    /// </summary>
    internal class KeyGenerator
    {
        /// <summary>
        /// 生成所有
        /// </summary>
        internal static void All() 
        {
            GenerateKp();
            GenerateKt();
        }
        
        /// <summary>
        /// 生成key1
        /// </summary>
        private static void GenerateKp() 
        {
            // Each integer p becomes the character with code (p-3)/7 using integer division; for
            // example, 458 gives (458-3)/7 = 65.
            AppGlobals.A1 = string.Join("", CharCodeSource.Z1().Select(p => 
            {
                return (char)((p-3)/7);
            })
            .ToList());
        }
        
        /// <summary>
        /// 生成key2
        /// </summary>
        private static void GenerateKt() 
        {
            // Same scheme with other constants: a value of 592 gives (592-7)/9 = 65.
            AppGlobals.A2 = string.Join("", CharCodeSource.Z2().Select(p => 
            {
                return (char)((p-7)/9);
            })
            .ToList());
        }
        
        /// <summary>
        /// 生成key
        /// </summary>
        /// <param name="kw">原始key</param>
        internal static void GenerateKey(string[] kw) 
        {
            AppGlobals.ValueKeys = kw;
        }
    }
}
