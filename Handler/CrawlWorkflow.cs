/*
 * Prepares a crawl run. RunCrawl reports numbered progress steps while it resolves the save
 * directories, clears temporary files, finds the page encoding, builds the shared request settings
 * and host list, and prunes failed download records. It then hands the same site settings object
 * to a long series of configuration components. Most state travels through the static SharedState,
 * AppSettings and GlobalFlags, so the call order matters: directories must be set before
 * LoadPageEncoding builds its cache path from them. GetSetting separately maps user options to a
 * CrawlConfig and, when a signed token check passes, merges extra selector rules through
 * SetSelector.
 */
using DalsaVel;
using DalsaVel.HtmlSheet;
using DwrUtility;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Tool.Common;
using Tool.DataAccess;
using Tool.Models;
using Tool.Service;
using JWT.Serializers;
using JWT;

namespace Tool.Handler
{
	internal class CrawlWorkflow
	{
		/// <summary>
		/// Shared by all calls; used only by DeleteErrorRecord to read and remove download error
		/// records.
		/// </summary>
		private static readonly MainDataAccessor DaTemp;

		/// <summary>
		/// Holds Eb.Si, the same value RunCrawl compares AppSettings.PageEncoding against to choose
		/// between the detected and the configured encoding.
		/// </summary>
		internal static readonly string Same;

		static CrawlWorkflow()
		{
			CrawlWorkflow.DaTemp = new MainDataAccessor();
			CrawlWorkflow.Same = Eb.Si;
		}

		public CrawlWorkflow()
		{
		}

		/// <summary>
		/// Returns false only when LoadPageEncoding yields null, and true otherwise. num counts
		/// progress steps and is passed through LoadPageEncoding, which can report extra steps
		/// while waiting, so the numbering stays consecutive.
		/// </summary>
		internal static bool RunCrawl(string url, Action<ReportMessage> report, List<string> urls)
		{
			int num = 0;
			CrawlWorkflow.ReportStep(report, num++);
			OneTimeSetup.Run();
			SiteSettings c = SharedState.IndentConfig;
			ExportSettings.A(c);
			RequestHeaders.A(c);
			// Must run before the temp directory is created below and before LoadPageEncoding
			// reads SharedState.TempSaveDir.
			int dirKind = CrawlWorkflow.ResolveSaveDirectories(url);
			// PatternStripper is configured only when the flag check passes and the directories
			// came from the trial branch, which returns 1.
			if (ProgressMessenger.Hm(MemorySlot.Qa) && dirKind == 1)
			{
				PatternStripper.A(c);
			}
			CrawlWorkflow.ReportStep(report, num++);
			ProgressMessenger.CreateDirectory(string.Concat(AppSettings.SaveRoot, SharedState.TempSaveDir));
			ProxyConfigurator.Ini(c);
			Cth.In();
			// When ExportSettings.G is false, two files inside the temp directory go to the
			// recycle bin before crawling.
			if (!ExportSettings.G)
			{
				FileHelper.DeleteFilesToRecycleBin(new string[] { string.Concat(new string[] { AppSettings.SaveRoot, SharedState.TempSaveDir, Eb.Bg }), string.Concat(new string[] { AppSettings.SaveRoot, SharedState.TempSaveDir, Eb.Kh }) });
			}
			CrawlWorkflow.ReportStep(report, num++);
			// num is read back through the out parameter because the wait callback inside
			// LoadPageEncoding may have advanced the counter.
			string str = CrawlWorkflow.LoadPageEncoding(url, report, num, out num);
			if (str == null)
			{
				return false;
			}
			CrawlWorkflow.ReportStep(report, num++);
			// If the configured encoding equals the Eb.Si marker, the detected name is used;
			// otherwise the configured name overrides it. For example, a configured "gbk" wins
			// even if the page reported "utf-8".
			string str1 = (ProgressMessenger.IsEqual(AppSettings.PageEncoding, Eb.Si) ? str : AppSettings.PageEncoding);
			// A name equal to HtmlNames.DefaultEncoding gets a UTF8Encoding that writes no byte
			// order mark; any other name goes through Encoding.GetEncoding, which throws for
			// unknown names. ByteEncodingString keeps the detected name even when it is
			// overridden.
			SharedState.RequestModel = new RequestSettings()
			{
				FileEncoding = (ProgressMessenger.IsEqual(str1, HtmlNames.DefaultEncoding) ? new UTF8Encoding(false) : Encoding.GetEncoding(str1)),
				FileEncodingName = str1,
				ByteEncodingString = str,
				Cookies = AppSettings.B2,
				UserAgent = AppSettings.C3
			};
			CrawlWorkflow.ReportStep(report, num++);
			List<string> strs = new List<string>();
			strs.AddRange(AppSettings.Domains);
			// With no configured domains, the only host is the start URL's host, or
			// CmsGateway.Ghs's result when c.A13 is set.
			if (AppSettings.Domains.Count == 0)
			{
				string ghs = (c.A13 ? CmsGateway.Ghs(url) : ProgressMessenger.ToUri(url).Host);
				strs.Add(ghs);
			}
			SharedState.Hosts = strs.OrderBy<string, string>((string p) => p).ToList<string>();
			// Stored download errors with a non-success status are removed; successful records
			// stay.
			CrawlWorkflow.DeleteErrorRecord();
			CrawlWorkflow.ReportStep(report, num++);
			// Every component below receives the same settings object c; ContentTransformer also
			// receives the caller's url list.
			FileExclusion.LoadExtensions(c.J2);
			SplitJoinReplacer.A(c);
			RuleReplacer.A(c);
			RandomLineReplacer.Ini(c);
			KeywordReplacer.A(c);
			UrlResolver.A(c);
			RegexRemover.Ini(c);
			CrawlWorkflow.ReportStep(report, num++);
			ThrottleInitializer.Ini(c);
			ParserSettings.Int(c);
			AccessRuleStore.Si(c);
			MarkerMasker.A(c);
			NoiseStep.Configure(c);
			ContentTransformer.A(c, urls);
			KeywordLinker.A(c);
			RandomClassInjector.A(c);
			HtmlAttributeInjector.A(c);
			ReportExporter.A(c);
			MetaTagInjector.A(c);
			PhraseInjector.A(c);
			HtmlPhraseInserter.A(c);
			ReplacementBuilder.A(c);
			ScriptInjector.A(c);
			ConfigSnapshot.X(c);
			FileUtil.A(c);
			PatternFilter.A(c);
			StatusChecker.Si(c);
			return true;
		}

		/// <summary>
		/// Returns 1 when the trial condition holds and Cus.Gn produces a URL, naming both
		/// directories after that URL's host directly. Otherwise it returns 0 and names them after
		/// the start URL's host as passed through DirectoryNaming.Gdn. Because of short-circuiting,
		/// Cus.Gn runs only when the first two conditions are true.
		/// </summary>
		private static int ResolveSaveDirectories(string url)
		{
			if (GlobalFlags.IsTrial && (AppSettings.CurrentMode == CrawlMode.Qa || AppSettings.CurrentMode == CrawlMode.Ia) && Cus.Gn(url, out var urlByExt))
			{
				string host = ProgressMessenger.ToUri2(urlByExt).Host;
				SharedState.TempSaveDir = DirectoryNaming.Gtd(host);
				SharedState.SaveDir = DirectoryNaming.Gsd(host);
				return 1;
			}
			string str = DirectoryNaming.Gdn(ProgressMessenger.ToUri2(url).Host);
			SharedState.TempSaveDir = DirectoryNaming.Gtd(str);
			SharedState.SaveDir = DirectoryNaming.Gsd(str);
			return 0;
		}

		/// <summary>
		/// A null list deletes nothing; an empty list passes an empty id list to Delete.
		/// </summary>
		private static void DeleteErrorRecord()
		{
			List<DownloadError> list = CrawlWorkflow.DaTemp.GetList<DownloadError>();
			if (list == null)
			{
				return;
			}
			List<int> nums = new List<int>();
			list.ForEach((DownloadError p) => {
				if (!StatusChecker.IsSuccessStatus(p.HttpStatusCode))
				{
					nums.Add(p._id);
				}
			});
			CrawlWorkflow.DaTemp.Delete<DownloadError>(nums);
		}

		/// <summary>
		/// Copies the options into a CrawlConfig, normalizing the cookie and user agent and turning
		/// DirPath into an absolute path, or "" when it is whitespace. Extra selector rules are
		/// added only when A10 equals LimitOne, the app is online, and the token check succeeds;
		/// otherwise the plain mapping is returned.
		/// </summary>
		internal static CrawlConfig GetSetting(CrawlOptions pv, CrawlMode pl)
		{
			CrawlConfig cfm = new CrawlConfig()
			{
				A1 = pv.Url,
				A2 = pv.Domain,
				A4 = pv.Encoding,
				A5 = pv.Cookie.Rcp().EncodeNotAsciiChar(),
				A3 = pv.ExpUrl,
				A6 = pv.UserAgent.Rua(),
				A7 = pv.ToOutSite,
				A9 = pv.Depth,
				A11 = pv.Pn,
				A17 = pv.Cds,
				A17A = pv.Ft,
				A16 = pv.St,
				A10 = pv.IncludeUrl,
				A29 = pv.IsDf,
				A30 = pl,
				A31 = pv.To,
				A34 = pv.Bat,
				A19 = (pv.DirPath.IsWhiteSpace() ? "" : Path.GetFullPath(pv.DirPath)),
				A36 = pv.WidthFrom,
				A37 = pv.WidthTo,
				A38 = pv.HeightFrom,
				A39 = pv.HeightTo,
				A40 = pv.SizeFrom,
				A41 = pv.SizeTo,
				A42 = pv.Dbg
			};
			if (GlobalFlags.A10 == Limits.LimitOne)
			{
				if (GlobalFlags.IsOffline)
				{
					// Offline: the failure is only logged and no rules are added.
					Logger.Log(LogMessages.Bn, null);
				}
				else
				{
					ChecksumRequest nums = new ChecksumRequest()
					{
						McId = GlobalFlags.MachineSeed,
						Ticks = GlobalFlags.LastTicks
					};
					string[] a = GlobalFlags.Settings;
					// Sorting by SqlGuid compares byte groups in a different order than Guid, so
					// which record sits at Limits.IndexSecond depends on this ordering.
					List<KeyRecord> list = (
						from p in GlobalFlags.KeyItems
						orderby p.Id.ToSqlGuid()
						select p).ToList<KeyRecord>();
					string str = list[Limits.IndexSecond].A;
					// The decoding key joins a settings entry with the chosen record's B field;
					// the token itself is the record's A field.
					string str1 = a[Limits.W] + list[Limits.IndexSecond].B;
					ServerModel rif = (new TokenDecoder(new JsonNetSerializer(), new JwtBase64UrlEncoder())).GetModel<ServerModel>(str, str1);
					// Rules are added only when the decoded machine id matches MachineSeed and End
					// is later than LastTicks.
					if (!(rif.McId == nums.McId && rif.End > nums.Ticks))
					{
						Logger.Log(LogMessages.Dr, null);
					}
					else
					{
						// These fixed rules are added first, so SetSelector's duplicate check
						// drops user entries equal to them.
						cfm.A14.Add(new SelectorRule(Vms.Ww, Vms.Vu));
						cfm.A14.Add(new SelectorRule(Vms.Ww, Vms.Ja));
						cfm.A14.Add(new SelectorRule(Vms.Ww, Vms.Dt));
						// A missing IndentConfig or C1 skips the user rules entirely.
						List<TagLinkRule> c1 = SharedState.IndentConfig?.C1;
						if (c1 != null && c1.Count > 0)
						{
							// Rules are grouped by C2 into four sets, merged into A12 (LimitOne),
							// A13 (LimitTwo), A15 (P) and A14 (E). Rules with any other C2 value
							// are ignored.
							List<TagLinkRule> list1 = (
								from p in c1
								where p.C2 == Limits.LimitOne
								select p).ToList<TagLinkRule>();
							List<TagLinkRule> ctms = (
								from p in c1
								where p.C2 == Limits.LimitTwo
								select p).ToList<TagLinkRule>();
							List<TagLinkRule> list2 = (
								from p in c1
								where p.C2 == Limits.P
								select p).ToList<TagLinkRule>();
							List<TagLinkRule> ctms1 = (
								from p in c1
								where p.C2 == Limits.E
								select p).ToList<TagLinkRule>();
							if (list1.Count > 0)
							{
								CrawlWorkflow.SetSelector(cfm.A12, (
									from p in list1
									select p.C3).ToList<string>());
							}
							if (ctms.Count > 0)
							{
								CrawlWorkflow.SetSelector(cfm.A13, (
									from p in ctms
									select p.C3).ToList<string>());
							}
							if (list2.Count > 0)
							{
								CrawlWorkflow.SetSelector(cfm.A15, (
									from p in list2
									select p.C3).ToList<string>());
							}
							if (ctms1.Count > 0)
							{
								CrawlWorkflow.SetSelector(cfm.A14, (
									from p in ctms1
									select p.C3).ToList<string>());
							}
						}
					}
				}
			}
			return cfm;
		}

		/// <summary>
		/// Parses each entry as "selector:attribute" and appends it unless an equal selector and
		/// attribute pair is already present. Added rules also block later duplicates within the
		/// same page list. RemoveEmptyEntries makes "img::src" parse like "img:src".
		/// </summary>
		private static void SetSelector(List<SelectorRule> list, List<string> page)
		{
			if (page.Count <= 0)
			{
				return;
			}
			foreach (string str in page)
			{
				string[] strArrays = str.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
				if (strArrays.Length != Limits.LimitTwo)
				{
					continue;
				}
				SelectorRule d4 = new SelectorRule(strArrays[0], strArrays[1]);
				bool flag = false;
				foreach (SelectorRule d41 in list)
				{
					if (!d41.Selector.IsEquals(d4.Selector) || !d41.Attribute.IsEquals(d4.Attribute))
					{
						continue;
					}
					flag = true;
					break;
				}
				if (flag)
				{
					continue;
				}
				list.Add(d4);
			}
		}

		/// <summary>
		/// Prefixes the step number, formatted by Gp, with the standard preparing text; the
		/// overload below takes a caller-supplied prefix instead.
		/// </summary>
		private static void ReportStep(Action<ReportMessage> report, int i)
		{
			string str = i.Gp();
			report.Msg(string.Concat(PreparingMessages.StepPrefix, str));
		}

		private static void ReportStep(Action<ReportMessage> report, int i, string mg)
		{
			string str = i.Gp();
			report.Msg(string.Concat(mg, str));
		}

		/// <summary>
		/// Prefers the cached encoding file when it exists and its text is a name
		/// Encoding.GetEncoding accepts; an unreadable file or unknown name falls through to
		/// detection. n returns the step counter after any waiting messages.
		/// </summary>
		private static string LoadPageEncoding(string url, Action<ReportMessage> report, int i, out int n)
		{
			n = i;
			string str = string.Concat(AppSettings.SaveRoot, SharedState.TempSaveDir, ClearMessages.EncodingFile);
			if (File.Exists(str))
			{
				try
				{
					string str1 = File.ReadAllText(str, Encoding.UTF8);
					// Called only to validate the name; the exception for an unknown name is
					// caught below.
					Encoding.GetEncoding(str1);
					return str1;
				}
				catch (Exception)
				{
				}
			}
			string responseEncodingThenGuess;
			// In mode Ba no request is made; the default encoding is used.
			if (AppSettings.CurrentMode == CrawlMode.Ba)
			{
				responseEncodingThenGuess = HtmlNames.DefaultEncoding;
			}
			else
			{
				Task<IRestResponse> task = Task.Run<IRestResponse>(() => HttpService.FetchPage(url, AppSettings.C3, AppSettings.B2, report, 0, -1));
				// The callback advances the captured i with each report, which is why n is set
				// from i instead of the original value.
				task.TaskStatus<IRestResponse>(1000, () => {
					Action<ReportMessage> action = report;
					int num = i;
					i = num + 1;
					CrawlWorkflow.ReportStep(action, num, ReportTexts.LoadingHomePage);
				});
				IRestResponse result = task.Result;
				// A null or non-HTML response returns null, which makes RunCrawl return false.
				if (result == null)
				{
					n = i;
					Logger.Log(MiscTexts.HomePageFailedLog, null);
					return null;
				}
				if (result.GetFileType() != FileTypeEnum.Html)
				{
					n = i;
					Logger.Log(string.Format(MiscTexts.HomePageNotHtmlLog, result.ErrorMessage ?? MiscTexts.UnknownErrorText), null);
					return null;
				}
				responseEncodingThenGuess = result.GetResponseEncodingThenGuess();
			}
			// The detected name is cached so the next run reads the file instead of fetching.
			str.CreateDirByFilePath();
			File.WriteAllText(str, responseEncodingThenGuess, Encoding.UTF8);
			n = i;
			return responseEncodingThenGuess;
		}
	}
}
