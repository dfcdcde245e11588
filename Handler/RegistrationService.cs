/*
 * Stores and reads back a registration code through KaMiDa. AddReg decrypts a key with a DES key
 * cut from FilePaths.Dei, and accepts it only when the parsed Id equals Dei. AddRegCode then
 * re-encrypts the decrypted text under a key taken from the MD5 of a random number, storing the
 * ciphertext with that number. GetRegCode rebuilds the key from the stored number to decrypt it.
 */
using DwrUtility;
using RestSharp;
using System;
using System.Linq;
using Tool.Common;
using Tool.DataAccess;
using Tool.Models;
using Tool.Service;

namespace Tool.Handler
{
	internal class RegistrationService
	{
		private static readonly KaMiDa Da;

		private static string EnKey
		{
			get
			{
				// Substring of FilePaths.Dei with start and length both Limits.IndexSecond; a
				// shorter Dei throws.
				return FilePaths.Dei.Substring(Limits.IndexSecond, Limits.IndexSecond);
			}
		}

		static RegistrationService()
		{
			RegistrationService.Da = new KaMiDa();
		}

		public RegistrationService()
		{
		}

		private static void AddRegCode(string code)
		{
			// Xf.Ge and Xf.Id are '|'-separated integers, and int.Parse throws on any other part.
			// Id supplies the random range; Random.Next excludes its upper bound.
			int[] array = (
				from p in Xf.Ge.Split(new char[] { '|' })
				select int.Parse(p)).ToArray<int>();
			int[] numArray = (
				from p in Xf.Id.Split(new char[] { '|' })
				select int.Parse(p)).ToArray<int>();
			string str = (new Random()).Next(numArray[Limits.P], numArray[Limits.E]).ToString();
			// GetRegCode cuts the key with the same start but takes its length from index
			// OffsetTwo, so decryption works only when both entries give the same key.
			string str1 = str.ToMd5().Substring(array[Limits.LimitTwo], array[Limits.P]);
			D23 d23 = new D23()
			{
				S = str,
				K = EncryptionHelper.EncryptDes(code, str1)
			};
			RegistrationService.Da.AddKaMi(d23.K, d23.S);
		}

		public bool AddReg(string key)
		{
			bool flag;
			try
			{
				string str = EncryptionHelper.DecryptDes(key, RegistrationService.EnKey);
				Tkm tkm = Toh.GetModel<Tkm>(str);
				// A null model or a mismatched Id returns false, as does any exception from
				// decrypting or parsing.
				if (tkm == null || tkm.Id != FilePaths.Dei)
				{
					flag = false;
					return flag;
				}
				RegistrationService.AddRegCode(str);
				flag = true;
				return flag;
			}
			catch (Exception)
			{
				flag = false;
			}
			return flag;
		}

		internal string GetRegCode()
		{
			D23 kaMi = RegistrationService.Da.GetKaMi();
			// Returns null when nothing is stored or when decryption fails.
			if (kaMi == null)
			{
				return null;
			}
			int[] array = (
				from p in Xf.Ge.Split(new char[] { '|' })
				select int.Parse(p)).ToArray<int>();
			string str = kaMi.S.ToMd5().Substring(array[Limits.LimitTwo], array[Limits.OffsetTwo]);
			string str1 = null;
			try
			{
				str1 = EncryptionHelper.DecryptDes(kaMi.K, str);
			}
			catch (Exception)
			{
			}
			return str1;
		}
	}
}
