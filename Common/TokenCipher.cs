/*
 * Wraps a value in a signed JWT and then in a second encryption layer, with both keys derived from
 * a random number carried in the token itself. Encrypt and Decrypt must agree on the offsets read
 * from the SwValues lists and on the LeafName and ChunkKey markers.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Newtonsoft.Json;
using DwrUtility;

namespace Tool.Common
{
    internal class TokenCipher
    {
        internal static string Encrypt<T>(T m)
        {
            // Random.Next excludes its upper bound, so the number is at most HashAlgorithm minus
            // one.
            int i1 = new Random().Next(int.Parse(SwValues.RevisionId), int.Parse(SwValues.HashAlgorithm));

            string s1 = i1.ToString().ToMd5();

            List<int> xs1 = SwValues.GenreName.Split('|').Select(int.Parse).ToList();

            // Both keys are cut from the ToMd5 text of that number: the JWT secret from NoteCount
            // followed by the hash, and the encryption key from the hash alone.
            string s2 = (SwValues.NoteCount + s1).Substring(xs1[IntValues.ValueSeven], xs1[IntValues.ValueEight]);
            string s3 = s1.Substring(xs1[IntValues.ValueNine], xs1[IntValues.ValueTen]);

            string s4 = new JwtHelper(s2).EncodeToken(m);

            string s5 = Encryption.Encrypt(s4, s3);

            return $"{i1}{SwValues.LeafName}{s5}{SwValues.ChunkKey}";
        }

        internal static T Decrypt<T>(string s)
        {
            int[] xs = SwValues.IdentityKey.Split('|').Select(int.Parse).ToArray();

            try
            {
                // Any rejected shape, out-of-range number, or exception during decryption or JWT
                // checks ends in default(T) rather than an error.
                if (string.IsNullOrWhiteSpace(s)) return default;

                if (s.Length < xs[IntValues.ValueSeven]) return default;

                if (!s.IsContains(SwValues.LeafName)) return default;

                if (s.LastOrDefault().ToString().ToUpper() != SwValues.ChunkKey) return default;

                int i = s.Substring(xs[IntValues.ValueEight], xs[IntValues.ValueNine]).ToIntOrZero();
                if (i < xs[IntValues.ValueTen] || i > xs[IntValues.ValueThree]) return default;

                int[] xs1 = SwValues.DisplayHeading.Split('|').Select(int.Parse).ToArray();
                string s1 = s.Substring(xs1[IntValues.ValueSeven], s.Length - xs1[IntValues.ValueEight]);

                string s2 = i.ToString().ToMd5();

                string s3 = (SwValues.NoteCount + s2).Substring(xs1[IntValues.ValueNine], xs1[IntValues.ValueTen]);

                string s4 = s2.Substring(xs1[IntValues.ValueThree], xs1[IntValues.ValueFour]);

                string s5 = Encryption.Decrypt(s1, s4);

                return new JwtHelper(s3).DecodeToken<T>(s5);

            }
            catch (Exception)
            {
                return default;
            }
        }
    }
}
