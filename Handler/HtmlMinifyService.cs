/*
 * Minifies saved page files in place with the replacement rules from DbFilesAndMinifyRules.
 * ProcessFiles returns unless IndentConfig.L1 is between 1 and 4 and IsTrial is set. It builds the
 * rule list once, then walks the files in batches of 100 and handles each batch's items through
 * ForeachAsync. File reads and writes share one static lock, while the minify step itself runs
 * outside it.
 */
using DwrUtility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Tool.Common;
using Tool.Models;

namespace Tool.Handler
{
	internal class HtmlMinifyService
	{
		internal static void ProcessFiles(List<FileItem> files, Action<ReportMessage> report)
		{
			if (files == null || files.Count == 0)
			{
				return;
			}
			if (SharedState.IndentConfig.L1 < 1 || SharedState.IndentConfig.L1 > 4)
			{
				return;
			}
			if (!GlobalFlags.IsTrial)
			{
				return;
			}
			int bufferSize = 100;
			List<ReplacementRule> rules = new List<ReplacementRule>();
			// DbFilesAndMinifyRules.MinifyPatterns and DbFilesAndMinifyRules.MinifyReplacements are paired by index, so they must have the same length.
			for (int i = 0; i < DbFilesAndMinifyRules.MinifyPatterns.Length; i++)
			{
				rules.Add(new ReplacementRule
				{
					A = DbFilesAndMinifyRules.MinifyPatterns[i],
					B = DbFilesAndMinifyRules.MinifyReplacements[i]
				});
			}
			files.ForBatch(bufferSize, delegate(List<FileItem> items, int start, int end)
			{
				items.ForeachAsync(delegate(FileItem item)
				{
					string text = FilePaths.GetSaveDirPath() + item.FilePath + item.FileName;
					if (!File.Exists(text))
					{
						return;
					}
					string html = string.Empty;
					object lck = Lock;
					lock (lck)
					{
						html = File.ReadAllText(text, SharedState.RequestModel.FileEncoding);
					}
					if (html.IsWhiteSpace())
					{
						return;
					}
					string text2 = HtmlMinifyService.Minify(html, item, rules);
					string result = string.Empty;
					object lck2 = Lock;
					lock (lck2)
					{
						try
						{
							File.WriteAllText(text, text2, SharedState.RequestModel.FileEncoding);
						}
						catch (Exception)
						{
							// A failed write only changes the text of the progress message, and
							// the item is still reported like any other.
							result = ReportTexts.WriteFailed;
						}
					}
					ProgressMessenger.Msg(report, string.Format(ReportTexts.Compressing, new object[]
					{
						start,
						end,
						files.Count,
						result,
						item.FilePath,
						item.FileName
					}));
				});
			});
		}

		/// <summary>
		/// L1 values 1 and 3 change only files at Depth 1, while 2 and 4 change every file. Values
		/// 1 and 2 pass true to HtmlMinifier.Minify, and 3 and 4 pass false. For example, L1 = 3
		/// with Depth 2 returns the text unchanged, and the caller still writes it back.
		/// </summary>
		private static string Minify(string html, FileItem obj, List<ReplacementRule> rules)
		{
			if (SharedState.IndentConfig.L1 == 1)
			{
				if (obj.Depth == 1)
				{
					html = HtmlMinifier.Minify(html, true, rules);
				}
			}
			else if (SharedState.IndentConfig.L1 == 2)
			{
				html = HtmlMinifier.Minify(html, true, rules);
			}
			else if (SharedState.IndentConfig.L1 == 3)
			{
				if (obj.Depth == 1)
				{
					html = HtmlMinifier.Minify(html, false, rules);
				}
			}
			else if (SharedState.IndentConfig.L1 == 4)
			{
				html = HtmlMinifier.Minify(html, false, rules);
			}
			return html;
		}

		private static readonly object Lock = new object();
	}
}
