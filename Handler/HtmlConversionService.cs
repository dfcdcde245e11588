/*
 * Translates saved page files in place, one at a time, once several settings gates pass.
 * ConvertFiles builds a Translator from SharedState.IndentConfig and reads each file under the
 * save directory with the request's encoding. It translates non-blank text, writes it back and
 * reports progress through the report callback. After each successful write it pauses for the
 * GetDelay value, so H3 sets the pace of translation requests.
 */
using DwrUtility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Tool.Common;
using Tool.Models;
using Tool.Service;

namespace Tool.Handler
{
	internal class HtmlConversionService
	{
		internal static void ConvertFiles(List<FileItem> list, Action<ReportMessage> report)
		{
			if (list == null || list.Count == 0)
			{
				return;
			}
			if (!GlobalFlags.IsTrial)
			{
				return;
			}
			SiteSettings c = SharedState.IndentConfig;
			if (!c.H4)
			{
				return;
			}
			CachedTranslator client = new CachedTranslator(c.H1, c.H2);
			int delay = HtmlConversionService.GetDelay(c);
			Translator translator = new Translator(client, delay);
			// This branch continues only when A10 equals Limits.LimitOne and the tool is online.
			// It compares one character of a Settings entry with one character of the MD5 of
			// ClientIdentity.A, and a mismatch ends the run before any file is touched.
			if (GlobalFlags.A10 == Limits.LimitOne)
			{
				if (GlobalFlags.IsOffline)
				{
					return;
				}
				ChecksumRequest request = new ChecksumRequest();
				request.McId = ClientIdentity.A;
				request.Ticks = GlobalFlags.LastTicks;
				string[] array = GlobalFlags.Settings;
				char[] array2 = request.McId.ToMd5().ToArray<char>();
				if (!(array[Limits.P + Limits.E].Substring(Limits.LimitOne, Limits.LimitOne) == array2[Limits.P + Limits.E + Limits.OffsetTwo].ToString()))
				{
					return;
				}
			}
			else
			{
				return;
			}
			LanguagePair language = CmsGateway.Btz((TranslationDirection)c.H5);
			for (int i = 0; i < list.Count; i++)
			{
				FileItem d = list[i];
				int idx = i + 1;
				ProgressMessenger.Msg(report, string.Format(RunMessages.TranslatingFile, list.Count, idx, d.FilePath + d.FileName));
				string text = FilePaths.GetSaveDirPath() + d.FilePath + d.FileName;
				if (File.Exists(text))
				{
					string text2 = File.ReadAllText(text, SharedState.RequestModel.FileEncoding);
					if (!text2.IsWhiteSpace())
					{
						string text3;
						if (translator.TranslateText(text2, out text3, language, delegate(string m)
						{
							ProgressMessenger.Msg(report, string.Format(RunMessages.TranslatingFileStep, new object[]
							{
								list.Count,
								idx,
								m,
								d.FilePath + d.FileName
							}));
						}))
						{
							try
							{
								File.WriteAllText(text, text3, SharedState.RequestModel.FileEncoding);
							}
							catch (Exception ex)
							{
								Logger.Log(RunMessages.WriteTranslationFailed + "\r\n" + ex.Message, null);
							}
							// Only a successful translation is followed by this pause; a failed
							// one is logged and the next file starts at once.
							Thread.Sleep(delay);
						}
						else
						{
							Logger.Log(RunMessages.TranslateFailed, null);
						}
					}
				}
			}
		}

		/// <summary>
		/// H3 values 1, 2 and 3 give 1000, 100 and 10 milliseconds, and any other value falls back
		/// to 1000.
		/// </summary>
		private static int GetDelay(SiteSettings m)
		{
			int result;
			switch (m.H3)
			{
			case 1:
				result = 1000;
				break;
			case 2:
				result = 100;
				break;
			case 3:
				result = 10;
				break;
			default:
				result = 1000;
				break;
			}
			return result;
		}
	}
}
