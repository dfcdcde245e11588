/*
 * Translates a text through a cached translation service, collects crawl download results into
 * file and error records, uploads a local file to a server and parses its reply, and keeps the
 * desktop program to one running instance. Translator reuses stored translations first, sends only
 * the remaining segments to the service with a fixed pause between calls, retries failures once,
 * stores new results and writes them back into the text. RecordCollector filters a batch against
 * the dictionaries held in CrawlState, so repeated calls across batches never add the same
 * normalised URL twice, then hands the ResultBundle to DatabaseWriter. SingleInstanceGuard uses
 * the Win32 calls declared in NativeMethods to activate an instance that is already running and
 * then ends the current process.
 */
using ZalmenexUtility;
using DalsaVel;
using HttpUtility = System.Web.HttpUtility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Web;
using Tool.Common;
using Tool.DataAccess;
using Tool.Models;
using Tool.Service;

namespace Tool.Handler
{
    #region 翻译相关Handler
    /// <summary>
    /// 翻译
    /// </summary>
    class Translator
    {
        /// <summary>
        /// 翻译Biz
        /// </summary>
        static CachedTranslator Biz { get; set; }
        /// <summary>
        /// 等待时间
        /// </summary>
        static int Ms { get; set; }

        /// <summary>
        /// The constructor writes static properties, so every Translator shares the Biz and Ms of
        /// the most recently constructed instance; Ms is the pause in milliseconds after each
        /// service call.
        /// </summary>
        internal Translator(CachedTranslator a, int ms)
        {
            Biz = a;
            Ms = ms;
        }

        #region 翻译文件
        /// <summary>
        /// 翻译文件
        /// </summary>
		internal bool TranslateText(string text, out string tran, LanguagePair val, Action<string> act = null)
        {
            // The out parameter must be assigned before the early return; a false result means
            // only that no service was set, while failed segments still yield true.
            tran = null;
            // 翻译接口不存在
            if (null == Biz)
                return false;
            // 1.声明判断模型
            List<MetaRecord> items = TextProcessor.Kd(text);
            // 2.翻译规则数据
            List<TextSegment> xts = null;
            // 2.2 匹配正则替换
            List<TagEntry> tls;
            // Text is passed by ref, so later steps work on whatever this call leaves in it, and
            // tls is kept for the final Rb call.
            xts = TextProcessor.Ts(ref text, out tls);
            // 2.3 获取数据库翻译替换
            TranslationStore<TranslationRecord> sda = new TranslationStore<TranslationRecord>(); List<TranslationRecord> slist = sda.GetList();
            // Join is lazy, so ToList is what runs the lambda; each segment whose OriginalText
            // equals a stored A takes that record's B and is marked translated. If several records
            // share a key, the last one matched wins.
            if (slist.Count > 0)
                xts.Join(slist, p => p.OriginalText, p => p.A, (p, q) => { p.TranText = q.B; p.IsTran = true; return p; }).ToList();
            // 2.4 其他文案处理
            List<TextSegment> mxts = TextProcessor.Dl(xts);

            // 3.2 对响应Css进行声明模型匹配
            List<MetaRecord> kdms = new List<MetaRecord>();
            #region 查找存在的声明，不存在的Add到kdms
            // Each item whose Cv matches a stored record (first match by IsEquals) takes its
            // translation directly, and only the unmatched items go on to the service.
            if (slist.Count > 0)
                items.ForEach(item =>
                {
                    TranslationRecord temp = slist.Find(p => p.A.IsEquals(item.Cv));
                    if (null != temp)
                        item.Tcv = temp.B;
                    else
                        kdms.Add(item);
                });
            else
                kdms.AddRange(items);
            #endregion
            // Unmatched items are made distinct by Cv, so two items with the same Cv cause one
            // service call; the service receives the trimmed value while OriginalText keeps the
            // untrimmed one for later lookups.
            if (kdms.Count > 0)
                mxts.AddRange(kdms.ToDist((p, q) => { return p.Cv.IsEquals(q.Cv); }).Select(p => { return new TextSegment { OriginalText = p.Cv, DealText = p.Cv.Trim() }; }));

            #region 接口翻译及结果替换
            // 判断文本是否存在
            if (mxts.Count > 0)
            {
                // 1.执行翻译
                List<TextSegment> tts = new List<TextSegment>();
                // Segments that fail on the first pass are gathered here for exactly one retry;
                // any that fail again are not stored and keep no translation.
                List<TextSegment> tes = new List<TextSegment>();
                // 1.1 翻译队列
                int n = 1;
                // Progress is reported as position over total, e.g. "3/10" for the third of ten
                // segments.
                foreach (TextSegment item in mxts)
                {
                    if (null != act)
                        act(string.Format("{0}/{1}", n++, mxts.Count));
                    string tx, temp;
                    // 1.1 执行翻译
                    bool b = Biz.Translate(item.DealText, out temp, out tx, val);
                    // 1.2 翻译是否成功
                    if (b)
                    {
                        // The service result is HTML-encoded before use, because it is later
                        // placed inside span markup in the text.
                        item.TranText = HttpUtility.HtmlEncode(tx);
                        item.IsTran = true;
                        tts.Add(item);
                    }
                    else
                    {
                        // The counter was already incremented for this segment, so n - 1 reports
                        // the same position, e.g. "3(失败)/10".
                        if (null != act)
                            act(string.Format("{0}(失败)/{1}", n - 1, mxts.Count));
                        tes.Add(item);
                    }
                    // 1.3 等待翻译
                    Thread.Sleep(Ms);
                }
                // 2.2 翻译异常队列
                n = 1;
                // The retry pass numbers its own progress from 1 over the failure count and keeps
                // the same pause between calls.
                foreach (TextSegment item in tes)
                {
                    if (null != act)
                        act(string.Format("{0}{1}/{2}", RunMessages.RetryTranslation, n++, tes.Count));
                    string tx, temp;
                    // 2.3 执行翻译
                    bool b = Biz.Translate(item.DealText, out temp, out tx, val);
                    if (b)
                    {
                        item.TranText = HttpUtility.HtmlEncode(tx);
                        item.IsTran = true;
                        tts.Add(item);
                    }
                    // 2.4 等待翻译
                    Thread.Sleep(Ms);
                }
                // 3.对翻译结果执行存储
                sda.Add(tts.Select(p => { return new TranslationRecord { A = p.OriginalText, B = p.TranText }; }).ToList());
                // Successful results are stored under OriginalText, then copied back onto every
                // segment in xts with the same OriginalText, which is the list Rb uses for
                // replacement.
                xts.Join(tts, p => p.OriginalText, p => p.OriginalText, (p, q) => { p.IsTran = true; p.TranText = q.TranText; return p; }).ToList();
            }
            #endregion

            #region 替换内容匹配文本
            // Each translated segment is wrapped in the SpanStart and SpanEnd markers when Rb puts
            // it back into the text.
            TextProcessor.Rb(ref text, xts, tls, m =>
            {
                return string.Concat(RunMessages.SpanStart, m.TranText, RunMessages.SpanEnd);
            });
            // Items without a stored translation take TranText from the mxts segment with the same
            // Cv; they are skipped only when no such segment exists, and a segment whose
            // translation failed still supplies its unset TranText.
            foreach (MetaRecord item in items)
            {
                if (item.Tcv.IsWhiteSpace())
                {
                    TextSegment itx = mxts.Find(p => p.OriginalText.IsEquals(item.Cv));
                    if (null == itx)
                        continue;
                    item.Tcv = itx.TranText;
                }
                // TranMeta is treated as a format string with the translation as argument {0}, and
                // the result overwrites TranMeta on the item itself.
                item.TranMeta = string.Format(item.TranMeta, item.Tcv);
                // String.Replace swaps every occurrence of Meta in the text, not only the first.
                text = text.Replace(item.Meta, item.TranMeta);
            }
            #endregion
            tran = text;
            return true;
        }
        #endregion

    }
    #endregion

    #region 任务状态相关
    class RecordCollector
    {
        #region sendAsync
        /// <summary>
        /// Starts with counter 1, a new ResultBundle and a synchronous write.
        /// </summary>
        internal static void CollectRecords<T>(List<T> lists, CrawlState dym, Action<ReportMessage> report, ItemKind typeEnum) where T : class, IDownloadable
        {
            CollectRecords(lists, dym, report, typeEnum, 1, new ResultBundle(), false);
        }

        internal static void CollectRecords<T>(List<T> lists, CrawlState dym, Action<ReportMessage> report, ItemKind typeEnum, int i, ResultBundle dm, bool isAsync) where T : class, IDownloadable
        {
            // File records and error records are added to the same bundle before the single
            // DatabaseWriter.Run call that writes them.
            AddFileRecords(lists, dym, report, typeEnum, ref i, dm);
            AddErrorRecords(lists, dym, report, ref i, dm);
            DatabaseWriter.Run(dm, report, isAsync);
        }

        private static void AddFileRecords<T>(List<T> lists, CrawlState dym, Action<ReportMessage> report, ItemKind typeEnum, ref int i, ResultBundle dm) where T : class, IDownloadable
        {
            // An empty list leaves dm.TempFiles untouched.
            if (lists.Count <= 0)
                return;
            int type = (int)typeEnum;
            // File records are built only for items where IsSuccessStatus is false, whose
            // normalised URL is not already in SavedFiles, and whose saved file exists under SaveRoot.
            List<TempFileInfo> d25 = lists.Where(p =>
            {
                if (StatusChecker.IsSuccessStatus(p.HttpStatusCode))
                    return false;
                string url = p.ObjectUrl;
                if (PatternStripper.IsNormalizing)
                    url = PatternStripper.Normalize(url);
                if (dym.SavedFiles.ContainsKey(url))
                    return false;
                // The path is joined by plain string concatenation, so any separators must already
                // be part of SaveRoot and TempFilePath.
                if (!System.IO.File.Exists(AppSettings.SaveRoot + p.TempFilePath + p.TempFileName))
                    return false;
                return true;
            }).Select(m =>
            {
                // Each record is stamped with the local time of collection, and the enum value is
                // stored as its integer.
                return new TempFileInfo
                {
                    ContentType = m.ContentType,
                    FileExtensionName = m.FileExtensionName,
                    FileCustomType = m.FileCustomType,
                    CreateDate = DateTime.Now,
                    TempFileName = m.TempFileName,
                    TempPathName = m.TempFilePath,
                    TypeEnum = type,
                    Url = m.ObjectUrl,
                    ResUrl = m.ResUrl,
                    FileHeaderName = m.FileHeaderName
                };
            }).ToList();
            if (d25.Count > 0)
            {
                List<TempFileInfo> d26 = new List<TempFileInfo>();
                // The filter above checks only against earlier batches. This loop also drops
                // repeats inside the current list, so SavedFiles never receives a duplicate key. For
                // example, two items with the same URL produce one record.
                foreach (TempFileInfo item in d25)
                {
                    string url = item.Url;
                    if (PatternStripper.IsNormalizing)
                        url = PatternStripper.Normalize(url);
                    if (!dym.SavedFiles.ContainsKey(url))
                    {
                        dym.SavedFiles.Add(url, item);
                        d26.Add(item);
                    }
                }
                // TempFiles is assigned only when at least one candidate passed the filter;
                // otherwise the bundle keeps its previous value.
                dm.TempFiles = d26;
            }
        }

        private static void AddErrorRecords<T>(List<T> lists, CrawlState dym, Action<ReportMessage> report, ref int i, ResultBundle dm) where T : class, IDownloadable
        {
            if (lists.Count <= 0)
                return;
            // Error records are the opposite set: items where IsSuccessStatus is true and the URL
            // is non-null and not yet in FailedUrls.
            List<DownloadError> eums = lists.Where(p =>
            {
                if (!StatusChecker.IsSuccessStatus(p.HttpStatusCode))
                    return false;
                string url = p.ObjectUrl;
                if (null == url)
                    return false;
                if (PatternStripper.IsNormalizing)
                    url = PatternStripper.Normalize(url);
                if (dym.FailedUrls.ContainsKey(url))
                    return false;
                return true;
            }).Select(m =>
            {
                // The stored URL is the ToLowerUrl form, not the raw ObjectUrl that the filter
                // above normalised.
                return new DownloadError { CreateDate = DateTime.Now, HttpStatusCode = m.HttpStatusCode, Url = ProgressMessenger.ToLowerUrl(m.ObjectUrl) };
            }).ToList();
            if (eums.Count > 0)
            {
                List<DownloadError> eds = new List<DownloadError>();
                foreach (DownloadError item in eums)
                {
                    // The key is rebuilt from that stored URL, so it can differ from the key the
                    // filter checked; TryAddDict keeps an item only when the dictionary accepts
                    // the key, which also drops repeats within this batch.
                    string url = item.Url;
                    if (null != url)
                    {
                        if (PatternStripper.IsNormalizing)
                            url = PatternStripper.Normalize(url);
                        if (dym.FailedUrls.TryAddDict(url, item))
                            eds.Add(item);
                    }
                }
                dm.Errors = eds;
            }
        }
        #endregion
    }
    #endregion

    #region 非法粘贴管理
    class ServerResultLoader
    {
        internal Lr RequestLoadResult()
        {
            // The request is abandoned with the Pq message when there is no first settings entry,
            // when the file under SaveRoot is missing, or when the A10 flag is not LimitOne.
            if (null == GlobalFlags.Settings || GlobalFlags.Settings.Length == 0)
                return Fail(AppConstants.Pq);
            string path = AppSettings.SaveRoot + FileNames.A2();
            if (!System.IO.File.Exists(path) || GlobalFlags.A10 != Limits.LimitOne)
                return Fail(AppConstants.Pq);
            var a2 = new Ur
            {
                A = FilePaths.Dei,
                B = GlobalFlags.Settings[0]
            }.D1();
            // Each endpoint from GetB3 is passed through ProgressMessenger.Tes and suffixed with
            // AppConstants.Ip; the upload goes to the first server in that list.
            FileUploadClient bc = new FileUploadClient(ApiEndpoints.GetB3.Select(m => ProgressMessenger.Tes(m) + AppConstants.Ip).ToList());
            string msg = bc.UploadToFirstServer(path, a2);
            return ParseResult(msg);
        }

        private Lr ParseResult(string d)
        {
            // A blank reply maps to the Vk message without any parse attempt.
            if (string.IsNullOrWhiteSpace(d))
                return Fail(AppConstants.Vk);
            try
            {
                ApiResponse rk = d.ToDeserialize<ApiResponse>();
                // A reply that parses but has a non-zero Code or an empty Data.S maps to Gd; a
                // null Data throws here and ends in the catch branch instead.
                if (null == rk || rk.Code != 0 || string.IsNullOrWhiteSpace(rk.Data.S))
                    return Fail(AppConstants.Gd);
                return rk.Data.S.D2<Lr>();
            }
            catch (Exception e)
            {
                // Any parse or conversion exception is turned into a failed result with the Nt
                // message.
                return Fail(AppConstants.Nt, e); ;
            }
        }

        private Lr Fail(string m, Exception e = null)
        {
            // Every failure path returns A = false with the message in B.
            return new Lr { A = false, B = m };
        }
    }
    #endregion





    #region win窗口操作
    /// <summary>
    /// win窗口操作
    /// </summary>
    class NativeMethods
    {
        #region win api
        // 若函数成功，返回值为非零。如果函数失败，返回值为零。要获得更多错误信息，请调用 GetLastError
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        internal static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);

        // 函数说明: 返回与当前线程的活动窗口 
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = true)]
        internal static extern IntPtr GetForegroundWindow();

        //函数的作用是将创建线程的优先级切换到前台，并将稍微增加其对用户输入的响应。
        //若窗口被带到前台，则返回值为非零。 如果未将窗口带到前台，则返回值为零。
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        internal static extern bool SetForegroundWindow(IntPtr hWnd);

        //指定要检索其 DC 的窗口的句柄
        //如果函数成功，则返回值标识指定窗口的 DC。 如果函数失败，则返回值为 NULL
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        internal static extern IntPtr GetWindowDC(IntPtr hWnd);

        //dc的句柄
        //表明释放操作是否成功。 如果成功，返回值为 1；如果失败，返回值为 0。
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDc);

        /// <summary>
        /// lParam is passed by reference, so the native side reads and writes the caller's ParagraphFormat
        /// structure directly.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern IntPtr SendMessage(System.Runtime.InteropServices.HandleRef hWnd, int msg, int wParam, ref ParagraphFormat lParam);
        #endregion
    }
    #endregion

    #region win服务Handler
    class SingleInstanceGuard
    {
        #region win服务激活接口
        /// <summary>
        /// 将窗口置于前台
        /// </summary>
        internal static void BringWindowToFront(IntPtr hWnd)
        {
            #region 异步将窗口置于前台
            // Task.Run returns at once, so the caller never waits for the window to come forward,
            // and the catch only covers starting the task, not errors inside it.
            try
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    // 若未延迟200毫秒，SetForegroundWindow会报“初始化激活活动操作失败，无法获取 SCA 服务接口”
                    System.Threading.Thread.Sleep(200);
                    NativeMethods.SetForegroundWindow(hWnd);
                });
            }
            catch (Exception) { }
            #endregion
        }
        #endregion
        #region 检查进程
        /// <summary>
        /// 若果有其他进程开启则关闭其他进程
        /// </summary>
        internal static void EnforceSingleInstance(Action<int> act)
        {
            try
            {
                //获取已经登录过的进程信息
                System.Diagnostics.Process curProcess = System.Diagnostics.Process.GetCurrentProcess();
                // Instances are matched by process name only, so any process with the same name
                // counts.
                System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName(curProcess.ProcessName);

                // 重点是找运行中的进程，如果找到了运行中的进程
                var temps = processes.Where(p => p.Id != curProcess.Id && p.PriorityBoostEnabled == false && p.PriorityClass == System.Diagnostics.ProcessPriorityClass.BelowNormal).ToList();
                // 结束没有打开的进程
                if (temps.Count > 0)
                    foreach (System.Diagnostics.Process pt in temps)
                        pt.Kill();
                // 置顶已经打开的进程
                var processes2 = processes.Where(p => p.Id != curProcess.Id && p.PriorityBoostEnabled == true && p.PriorityClass == System.Diagnostics.ProcessPriorityClass.High).ToList();
                // Only other processes with boost enabled and High priority count as running
                // instances; those with boost disabled and BelowNormal priority were already
                // killed above.
                int c2 = processes2.Count;
                // 进程存在
                if (c2 == 1)
                {
                    System.Diagnostics.Process proces = processes2.FirstOrDefault();
                    // A show command of 1 restores the window if it is minimised before it is
                    // brought to the foreground.
                    int cmdShow = 1;
                    if (null != proces)
                    {
                        NativeMethods.ShowWindowAsync(proces.MainWindowHandle, cmdShow);
                        NativeMethods.SetForegroundWindow(proces.MainWindowHandle);
                        act(1);
                        // Exit ends the process here, so the act(3) call below runs only when no
                        // matching instance was found.
                        Exit();
                    }
                }
                // 进程大于1个
                else if (c2 > 1)
                {
                    act(2);
                    Exit();
                }
                //程序正常继续
                act(3);
            }
            catch (Exception e)
            {
                // Any exception, including one from reading another process's priority, is logged,
                // reported as 4 and ends the program.
                UrlProcessor.SendLog(e.ToString());
                act(4);
                Exit();
            }
        }

        private static void Exit()
        {
            // Every exit path, including handing over to an existing instance, ends with code 1.
            Environment.Exit(1);
        }
        #endregion
    }
    #endregion
}
