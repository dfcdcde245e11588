/*
 * Runs a full crawl from a list of start URLs and later sends the collected exceptions to remote
 * log servers. ProcessUrls drops malformed URLs and runs CrawlWorkflow.RunCrawl until one URL
 * succeeds. It then crawls page levels, builds save paths, exports and shows a notice, and each
 * phase reports through the callback with its own step number. Gated checks on GlobalFlags between
 * phases can stop the run.
 */
using DwrUtility;
using MassTransit;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Tool.Common;
using Tool.DataAccess;
using Tool.Models;
using JWT.Serializers;
using JWT;

namespace Tool.Handler
{
	internal class UrlProcessor
	{
		// 主窗体的调用形式（CrawlWorker.B / CrawlWorker.Pl）
		internal static bool B(List<string> urls, Action<ReportMessage, int> report) => ProcessUrls(urls, report);

		internal static void Pl(CrawlConfig pm) => FlushExceptions(pm);

		internal static bool ProcessUrls(List<string> urls, Action<ReportMessage, int> report)
		{
			// A fresh list here means FlushExceptions later sees only the exceptions from this
			// run.
			Logger.Exs = new List<Exception>();
			GC.Collect();
			UrlProcessor.ValidateUrls(ref urls);
			if (urls.Count == 0)
			{
				return false;
			}
			bool flag = false;
			// The first URL for which RunCrawl returns true ends the loop; if none does, the run
			// returns false.
			foreach (string text in urls)
			{
				if (CrawlWorkflow.RunCrawl(text, delegate(ReportMessage p)
				{
					report(p, 0);
				}, urls))
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				return false;
			}
			// When A10 equals Limits.LimitOne, each gate like this one needs the tool to be online
			// and a value from GlobalFlags to match. A failure logs its own message and returns
			// false.
			if (GlobalFlags.A10 == Limits.LimitOne)
			{
				if (GlobalFlags.IsOffline)
				{
					Logger.Log(LogMessages.Dx, null);
					return false;
				}
				if (GlobalFlags.Settings[Limits.P].Last<char>().ToString() != Bk.Nv)
				{
					Logger.Log(LogMessages.Wu, null);
					return false;
				}
			}
			ProgressMessenger.Msg(report, StepMessages.CrawlStarted, 0);
			if (!UrlProcessor.RunCrawlPhase(urls, report))
			{
				return false;
			}
			if (GlobalFlags.A10 == Limits.LimitOne)
			{
				if (GlobalFlags.IsOffline)
				{
					Logger.Log(LogMessages.Bn, null);
					return false;
				}
				ChecksumRequest request = new ChecksumRequest();
				request.McId = GlobalFlags.MachineSeed;
				request.Ticks = GlobalFlags.LastTicks;
				List<KeyRecord> list = GlobalFlags.KeyItems;
				char[] array = request.McId.ToMd5().ToArray<char>();
				// The key records are ordered by Id converted to SqlGuid, so the index refers to
				// that ordering, not the stored one.
				if (!(list.OrderBy((KeyRecord p) => p.Id.ToSqlGuid()).ToList<KeyRecord>()[Limits.LimitTwo].B.Substring(Limits.LimitOne, Limits.LimitOne) == array[Limits.OffsetTwo].ToString()))
				{
					Logger.Log(LogMessages.Dr, null);
					return false;
				}
			}
			PathNameGenerator.GenerateAllPathNames(delegate(ReportMessage p)
			{
				report(p, 4);
			});
			ProgressMessenger.Msg(report, ProgressMessages.SavePathsBuilt, 4);
			if (GlobalFlags.A10 == Limits.LimitOne)
			{
				if (GlobalFlags.IsOffline)
				{
					Logger.Log(LogMessages.Ud, null);
					return false;
				}
				ChecksumRequest request2 = new ChecksumRequest();
				request2.McId = ClientIdentity.A;
				request2.Ticks = GlobalFlags.LastTicks;
				string[] array2 = GlobalFlags.Settings;
				char[] array3 = request2.McId.ToMd5().ToArray<char>();
				if (!(array2[Limits.OffsetTwo + Limits.E].Substring(Limits.LimitOne, Limits.LimitOne) == array3[Limits.OffsetTwo + Limits.E + Limits.OffsetTwo].ToString()))
				{
					Logger.Log(LogMessages.Yq, null);
					return false;
				}
			}
			ExportByType.ExportByType2(delegate(ReportMessage p)
			{
				report(p, 5);
			});
			SharedState.Hs = new HashSet<string>(Compare.Sc);
			MetaDefaults.NtfNone?.Invoke(5000, RunMessages.NoticeTitle, RunMessages.DownloadFinished);
			return true;
		}

		/// <summary>
		/// Starts the level walk at depth 1 with steps 1 and 2, then scrapes pages from the same
		/// CrawlState as step 3.
		/// </summary>
		private static bool RunCrawlPhase(List<string> urls, Action<ReportMessage, int> report)
		{
			CrawlState state = new CrawlState();
			if (!UrlProcessor.CrawlLevel(urls, report, 1, 2, 1, ref state))
			{
				return false;
			}
			ScrapeRunner.RunPageScrape(state, delegate(ReportMessage p)
			{
				report(p, 3);
			});
			ProgressMessenger.Msg(report, ProgressMessages.ResourcesCollected, 3);
			return true;
		}

		/// <summary>
		/// Handles one level: it crawls, syncs page files, scrapes resource links and then recurses
		/// on new links. The same CrawlState is passed through, so every level adds to it.
		/// </summary>
		private static bool CrawlLevel(List<string> urls, Action<ReportMessage, int> report, int crawlStep, int syncStep, int depth, ref CrawlState state)
		{
			CrawlHandler.RunCrawl(urls, delegate(ReportMessage p)
			{
				report(p, crawlStep);
			}, depth, state);
			ProgressMessenger.Msg(report, StepMessages.CrawlDone, crawlStep);
			if (GlobalFlags.A10 == Limits.LimitOne)
			{
				if (GlobalFlags.IsOffline)
				{
					Logger.Log(LogMessages.Vd, null);
					return false;
				}
				ChecksumRequest request = new ChecksumRequest
				{
					McId = GlobalFlags.MachineSeed,
					Ticks = GlobalFlags.LastTicks
				};
				string[] array = GlobalFlags.Settings;
				List<KeyRecord> list = GlobalFlags.KeyItems.OrderBy((KeyRecord p) => p.Id.ToSqlGuid()).ToList<KeyRecord>();
				string token = list[Limits.U].A;
				string secret = array[Limits.E] + list[Limits.W].B;
				// The token is decoded with a secret built from a Settings entry and another key
				// record's B. The run continues only if its McId equals MachineSeed and End is
				// later than LastTicks.
				ServerModel model = new TokenDecoder(new JsonNetSerializer(), new JwtBase64UrlEncoder()).GetModel<ServerModel>(token, secret);
				if (!(model.McId == request.McId && model.End > request.Ticks))
				{
					Logger.Log(LogMessages.Mh, null);
					return false;
				}
				GlobalFlags.A23 = new bool?(false);
			}
			else
			{
				GlobalFlags.A23 = new bool?(true);
			}
			PageFileSync.Synchronize(state, delegate(ReportMessage p)
			{
				report(p, syncStep);
			});
			ProgressMessenger.Msg(report, StepMessages.SyncDone, syncStep);
			if (GlobalFlags.A10 == Limits.LimitOne)
			{
				if (GlobalFlags.IsOffline)
				{
					Logger.Log(LogMessages.Pl, null);
					return false;
				}
				List<KeyRecord> list2 = GlobalFlags.KeyItems.OrderBy((KeyRecord p) => p.Id.ToSqlGuid()).ToList<KeyRecord>();
				if (!list2[Limits.LimitOne].Id.ToNewId().Timestamp.Ticks.ToString().IsContains(Gs.GetGs[Limits.LimitOne]))
				{
					Logger.Log(LogMessages.Ys, null);
					return false;
				}
			}
			List<PageLink3> links = ScrapeRunner.RunResourceScrape(state, delegate(ReportMessage p)
			{
				report(p, 2);
			});
			// Recursion stops when no links were found or when depth exceeds the depth option.
			if (links != null && links.Count > 0 && depth <= ReadyGateSecondary.ValueOrFixed(GlobalFlags.DepthOption))
			{
				List<string> urls2 = links.Select((PageLink3 p) => p.ToUrl).Distinct<string>(UrlComparers.ScPage).ToList<string>();
				List<ResourceRecord> records = new TableDataAccess().GetList<ResourceRecord>();
				// Links already stored as a ResourceRecord ObjectUrl are dropped, compared in
				// lower case.
				List<string> newUrls = urls2.Except(records, (string p) => p.ToLower(), (ResourceRecord p) => p.ObjectUrl?.ToLower()).ToList<string>();
				int limit = ReadyGateSecondary.ValueOrRandom(GlobalFlags.ItemOption);
				// take caps the total at the item limit; for example, a limit of 500 with 480
				// records allows 20 new URLs. If the records already exceed the limit, take is
				// negative, Take yields nothing and the recursion stops.
				int take = limit - records.Count;
				List<string> urls3 = newUrls.Take(take).ToList<string>();
				if (urls3.Count > 0)
				{
					return UrlProcessor.CrawlLevel(urls3, report, 2, 2, depth + 1, ref state);
				}
			}
			return true;
		}

		/// <summary>
		/// A URL is kept only if new Uri accepts it, and rejected URLs are logged. The caller's
		/// list is replaced only when something was dropped.
		/// </summary>
		private static void ValidateUrls(ref List<string> urls)
		{
			List<string> list = new List<string>();
			foreach (string url in urls)
			{
				try
				{
					new Uri(url);
					list.Add(url);
				}
				catch (Exception)
				{
					Logger.Log(AppConstants.UrlError + " " + url, null);
				}
			}
			if (urls.Count != list.Count)
			{
				urls = list;
			}
		}

		internal static void FlushExceptions(CrawlConfig pm)
		{
			List<Exception> exs = Logger.Exs;
			if (exs.Count == 0)
			{
				return;
			}
			string text = string.Join<Exception>("\r\n", exs);
			if (text.IsWhiteSpace())
			{
				return;
			}
			// The message begins with pm.A1 joined line by line, then pm.A30, then the exceptions.
			string message = string.Format("{0}\r\nDte值:{1}\r\n\r\n{2}", string.Join("\r\n", pm.A1), pm.A30, text);
			// Sending runs on the thread pool and its result is ignored, so the caller never waits
			// on the network.
			Task.Run(delegate()
			{
				UrlProcessor.SendLog(message);
			});
		}

		internal static bool SendLog(string message)
		{
			// Without client info there is no record to send, so nothing goes out and the method
			// returns false.
			LogRecord record = UrlProcessor.CreateLogRecord();
			if (record == null)
			{
				return false;
			}
			string s = Serializer.D1<LogRecord>(record);
			// The UTF-8 message is compressed and sent as the file body, while the serialised
			// LogRecord goes in the "s" query parameter.
			byte[] bt = CompressHelper.Compress(Encoding.UTF8.GetBytes(message));
			ByteSendClient client = new ByteSendClient(ApiEndpoints.GetB3.Select((string p) => ProgressMessenger.Tes(p) + MiscTexts.LogUploadPath).ToList<string>());
			return client.SendBytesToFirstServer(bt, s);
		}

		private static LogRecord CreateLogRecord()
		{
			// Reading Result blocks until ClientInfoProvider.A completes; a null task or a null
			// result yields null.
			ClientInfo result = ClientInfoProvider.A?.Result;
			if (result == null)
			{
				return null;
			}
			// F carries the first Settings entry only when IsTrial is set and Settings is
			// non-empty.
			return new LogRecord
			{
				E = AppSettings.E2,
				C = ClientIdentity.A,
				B = (GlobalFlags.A10 == Limits.LimitOne),
				A = DateTime.Now.Ticks,
				F = (GlobalFlags.IsTrial && GlobalFlags.Settings != null && GlobalFlags.Settings.Length != 0) ? GlobalFlags.Settings[0] : null,
				G = result.A,
				H = result.B,
				I = result.C,
				J = result.D,
				K = result.E,
				L = result.F,
				M = result.G,
				N = result.H,
				O = result.I,
				P = AppSettings.G18
			};
		}
	}
}
