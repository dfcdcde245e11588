/*
 * Applies a ValidationResult. It stores F in AppSettings.G18, writes E into the newest session
 * record of a password-protected LiteDB file, writes A as ticks into the settings database, then
 * passes m.B and e.B to ValueReverser and returns e.D. Both database writes catch their own
 * failures, so later steps still run.
 */
using DwrUtility;
using LiteDB;
using RestSharp;
using System;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Tool.Common;
using Tool.DataAccess;
using Tool.Models;
using Tool.Service;
using Logger = Tool.Common.Logger;

namespace Tool.Handler
{
	internal static class SessionExtensions
	{
		internal static bool FinishSession(this ValidationResult e, SyncRequest m)
		{
			AppSettings.G18 = e.F;
			e.UpdateSessionRecord();
			SessionExtensions.WriteTicks(e.A);
			ValueReverser.ReverseRecordValues(m.B, e.B);
			return e.D;
		}

		/// <summary>
		/// The newest record is the one with the largest A, and its A is replaced with e.E. A
		/// missing file logs code P; any exception logs code E with the exception.
		/// </summary>
		private static void UpdateSessionRecord(this ValidationResult e)
		{
			string str = string.Format(ClearMessages.Gv, AppSettings.SaveRoot);
			if (!File.Exists(str))
			{
				Logger.Log(string.Format(FormatStrings.Jf, Limits.P), null);
				return;
			}
			try
			{
				using (LiteDatabase liteDatabase = new LiteDatabase(new ConnectionString { Filename = str, Password = Hrs.B }))
				{
					ILiteCollection<Snm> tz = liteDatabase.GetCollection<Snm>(ClearMessages.Ew);
					Snm snm = tz.FindAll().OrderByDescending<Snm, long>((Snm p) => p.A).FirstOrDefault<Snm>();
					if (snm != null)
					{
						snm.A = e.E;
						tz.Update(snm);
					}
				}
			}
			catch (Exception exception)
			{
				Logger.Log(string.Format(FormatStrings.Jf, Limits.E), exception);
			}
		}

		/// <summary>
		/// The settings record's S field holds a serialized string array, and the element at
		/// LimitTwo is replaced with t as text. A missing file, a blank S, or any failure leaves it
		/// unchanged, including a too-short array, whose exception is swallowed.
		/// </summary>
		private static void WriteTicks(long t)
		{
			if (!GlobalFlags.SettingsFilePath.Fe())
			{
				return;
			}
			try
			{
				using (LiteDatabase liteDatabase = new LiteDatabase(new ConnectionString { Filename = GlobalFlags.SettingsFilePath, Password = GlobalFlags.DbPassword }))
				{
					SettingsRecord prs = liteDatabase.GetCollection<SettingsRecord>(FileNames.A3()).FindAll().FirstOrDefault<SettingsRecord>();
					if (!string.IsNullOrWhiteSpace(prs?.S))
					{
						string[] strArrays = ProgressMessenger.ToDeserialize<string[]>(prs.S);
						strArrays[Limits.LimitTwo] = string.Concat(t);
						prs.S = ProgressMessenger.ToSerialize<string[]>(strArrays);
						Re.Update<SettingsRecord>(liteDatabase, prs);
					}
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
