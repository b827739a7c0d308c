/*
 * Downloads one land-use zip archive per call from the national land numerical information site,
 * extracts its non-metadata XML files into the output folder, and records each extracted path in
 * MeltFileList. All state is static and shared between calls: one cookie container used by every
 * request, the growing MeltFileList, and CancelState, which each call replaces and other code may
 * cancel while the request runs. Progress and results go to optional log and progress forms; a
 * report is dropped when its form is null or disposed. The overwrite prompt is a modal message
 * box, so it blocks the calling thread until answered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BrariLor.Class.Define;
using BrariLor.Class.Remote;
using HtmlAgilityPack;

namespace BrariLor.Class.DownLoader
{
    public static class NumericalMapDownloader
    {
        /// <summary>
        /// L03-b is inserted only into the referrer page address. The download address itself comes
        /// from the DownloadItem, so changing this value does not change which file is fetched.
        /// </summary>
        public const string LandUserClass = "L03-b";

        /// <summary>
        /// One container lasts for the process lifetime, so cookies the server sets during one
        /// download are sent with every later request.
        /// </summary>
        private static CookieContainer _cookie;

        static NumericalMapDownloader()
        {
            _cookie = new CookieContainer();
            // The list is created once here. GetNumericalMapFile only appends to it, so results of
            // successive downloads accumulate until other code clears or replaces the list.
            MeltFileList = new List<FileRecordCls>();
        }

        /// <summary>
        /// ファイルリストを取得または設定する。
        /// </summary>
        public static List<FileRecordCls> MeltFileList { get; set; }

        /// <summary>
        /// This is null until the first download reaches the request step. Each call then assigns a
        /// new source, so cancelling an older source does not stop a newer request.
        /// </summary>
        public static CancellationTokenSource CancelState { get; set; }

        /// <summary>
        /// ログフォーム
        /// </summary>
        public static SubForm.LogForm LogFormWindow { get; set; }

        /// <summary>
        /// プログレスフォーム
        /// </summary>
        public static SubForm.ProgressForm ProgressFromWindow { get; set; }

        /// <summary>
        /// ログメッセージに追加する。
        /// </summary>
        /// <param name="rec"></param>
        private static void AddLogText(MessageRecord rec)
        {
            // Reporting is optional: a missing or closed log window drops the message instead of
            // throwing.
            if(LogFormWindow == null) { return; }
            if(LogFormWindow.IsDisposed) { return; }
            LogFormWindow.AddLogText(rec);
        }

        /// <summary>
        /// プログレスバー件数を更新する
        /// </summary>
        private static void AddCount()
        {
            if (ProgressFromWindow == null) { return; }
            if (ProgressFromWindow.IsDisposed) { return; }
            ProgressFromWindow.AddCount();
        }

        /// <summary>
        /// エラー処理用のファイル検索結果情報
        /// </summary>
        /// <param name="meshCodes"></param>
        /// <returns></returns>
        private static Tuple<String, Int32, Boolean, String, Int32> GetErrorRecord(IList<String> meshCodes)
        {
            // Joins the mesh codes with commas, then drops the final comma. For example, ["5339",
            // "5340"] gives "5339,5340"; an empty list skips the removal and yields an empty
            // string.
            StringBuilder sb = new StringBuilder();
            foreach (var i in meshCodes)
            {
                sb.Append(i);
                sb.Append(",");
            }

            // 末尾の","を除去
            if (sb.Length > 0) sb.Remove(sb.Length - 1, 1);

            // メッシュコード、ファイル件数、ファイルが存在するか、エラーの有無。エラーコード
            return Tuple.Create(sb.ToString(), -1, false, "", -1);
        }

        /// <summary>
        /// 国土数値情報をダウンロードする
        /// URL  https://nlftp.mlit.go.jp/ksj/gml/data/LandUse/L03-b/L03-b-11/L03-b-11-5339-jgd_GML.zip (土地利用データ)
        /// </summary>
        /// <param name="dlItem"></param>
        /// <param name="outPutPath"></param>
        /// <returns></returns>
        public static async Task<bool> GetNumericalMapFile(DownloadItem dlItem, string outPutPath)
        {
            // ドキュメントの最後尾にあるファイル名を取り出す。
            var urlSegments = dlItem.DownloadAddress.Split('/');
            // The file name is the text after the last '/'; for example, "a/b/x.zip" gives
            // "x.zip", and an address ending in '/' gives an empty name.
            var downloadFileName = urlSegments[urlSegments.Length - 1];

            // 対象Zipファイルを格納するフォルダの確認、無い場合は作成を行う
            var zipPath = Path.Combine(outPutPath, "Zip");
            // This step and the name split run before the try block. A failure here therefore
            // propagates to the caller instead of being logged.
            if (!System.IO.Directory.Exists(zipPath)) System.IO.Directory.CreateDirectory(zipPath);

            // 対象Zipファイルを格納先のファイルパス
            var outputFileFullPath = Path.Combine(outPutPath, "Zip", downloadFileName);

            //接続先のCookieが必要となるので CookieContainer を全機能で使用する。
            HttpClientHandler handler = new HttpClientHandler()
            {
                CookieContainer = _cookie,
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
                UseCookies = true
            };
            // The handler and client are disposed at the end of each call, so each download opens
            // its own connections; only the cookies carry over, through _cookie.
            using (handler)
            {
                using (HttpClient client = new HttpClient(handler))
                {
                    //--- apiへアクセスする
                    client.DefaultRequestHeaders.Connection.Add("keep-alive");
                    client.DefaultRequestHeaders.CacheControl =
                        new CacheControlHeaderValue()
                        {
                            MaxAge = TimeSpan.Zero
                        };
                    var acceptValue = "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9";
                    client.DefaultRequestHeaders.Add("Accept", acceptValue);
                    client.DefaultRequestHeaders.Add("User-Agent", "Mozilla/5.0 (Windows NT 6.3; WOW64; rv:35.0) Gecko/20100101 Firefox/35.0");
                    client.DefaultRequestHeaders.Add("Accept-Language", "ja,en-US;q=0.9,en;q=0.8");
                    client.DefaultRequestHeaders.Add("Sec-Fetch-Site", "same-origin");
                    client.DefaultRequestHeaders.Add("Sec-Fetch-Mode", "navigate");
                    client.DefaultRequestHeaders.Add("Sec-Fetch-User", "?1");
                    client.DefaultRequestHeaders.Add("Sec-Fetch-Dest", "document");
                    client.DefaultRequestHeaders.Add("upgrade-insecure-requests", "1");

                    // 国土数値から親ページへのアドレスを作成
                    var parentUrl = $"https://nlftp.mlit.go.jp/ksj/gml/datalist/KsjTmplt-{LandUserClass}.html";
                    // The referrer points at the dataset's list page built from LandUserClass, so
                    // the request appears to come from that page.
                    client.DefaultRequestHeaders.Referrer = new Uri(parentUrl);
                    client.DefaultRequestHeaders.Add("Host", "nlftp.mlit.go.jp");
                    client.DefaultRequestHeaders.ExpectContinue = false;

                    // ドキュメントを取りに行くので、タイムアウト時間を延ばす。
                    client.Timeout = TimeSpan.FromMinutes(15);
                    // The fifteen-minute timeout covers the whole request, including reading the
                    // body. When it runs out, HttpClient throws a TaskCanceledException, which the
                    // OperationCanceledException handler below logs as a cancel. Only the three
                    // exception types caught below are handled; any other exception reaches the
                    // caller.
                    try
                    {
                        // ログ用のクラス
                        var logRec = new MessageRecord()
                        {
                            MeshCode  = dlItem.MeshCode + " ",
                            ItemClass = MessageClass.NumericalMap,
                            ItemName  = "土地利用細分メッシュ",
                            FileSize  = -1,
                            JobState  = JobStateClass.Successful,
                            ResultText= "ダウンロード開始"
                        };

                        //コンソールインジケータ「ダウンロード開始」
                        AddLogText(logRec);

                        // すでにファイルが存在する場合は、上書き確認をする。
                        if (System.IO.File.Exists(outputFileFullPath))
                        {
                            // Answering Yes falls through, and File.Create below truncates the
                            // existing zip. Answering No returns false without touching the file
                            // and skips the one-second delay at the end; the log records this as
                            // Successful, not Canceled.
                            if (MessageBox.Show(@"すでに同じファイルが存在します、ファイルを上書きしますか？", @"上書き確認",
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button1,
                                    MessageBoxOptions.DefaultDesktopOnly) == DialogResult.No)
                            {
                                logRec.JobState = JobStateClass.Successful;
                                logRec.ResultText = "キャンセルしました。";
                                AddLogText(logRec);
                                return false;
                            }
                        }

                        // 処理キャンセル用
                        CancelState       = new CancellationTokenSource();
                        // The token is passed only to GetAsync, so copying the body and extracting
                        // the archive cannot be cancelled through CancelState.
                        var cancellationToken = CancelState.Token;
                        
                        // ダウンロード実行
                        var response = await client.GetAsync(dlItem.DownloadAddress, cancellationToken);
                        // An error page, such as not found, is not saved as the zip: it fails as an
                        // HTTP error below.
                        response.EnsureSuccessStatusCode();

                        // コンテントを受信データをファイルストリームへ出力する。
                        using (var fileStream = System.IO.File.Create(outputFileFullPath))
                        {
                            using (Stream s = await response.Content.ReadAsStreamAsync())
                            {
                                // GetAsync has already buffered the whole body, so this
                                // synchronous copy reads from memory, not the network.
                                s.CopyTo(fileStream);
                                fileStream.Flush();
                            }

                            // Size is in whole kilobytes by integer division; for example, 5000
                            // bytes gives 4.
                            logRec.FileSize = fileStream.Length/1024;
                        }

                        // ダウンロード完了
                        logRec.JobState   = JobStateClass.Successful;
                        logRec.ResultText = "ダウンロードしました。";
                        AddLogText(logRec);

                        // ZIPファイルを解凍する。
                        var fi = new FileInfo(outputFileFullPath);
                        // An empty body is treated as a missing file: the zip is deleted and the
                        // item is logged as NotFound, but the method still advances progress and
                        // returns true.
                        if (fi.Length == 0)
                        {
                            File.Delete(outputFileFullPath);
                            logRec.ResultText = "ファイルは存在しません。";
                            logRec.JobState = JobStateClass.NotFound;
                        }
                        else
                        {
                            // The size is reset to -1 so the second log entry does not repeat the
                            // downloaded size.
                            logRec.FileSize = -1;
                            try
                            {
                                // ZIPファイルを解凍する。
                                using (var zip = ZipFile.OpenRead(outputFileFullPath))
                                {
                                    // Keeps XML entries whose upper-cased full name does not
                                    // contain META, sorted by name. For example, "x.XML" is kept,
                                    // while "META_x.xml" and "x.txt" are dropped.
                                    var entries = zip.Entries.Where(
                                            e => e.FullName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase)
                                                 && e.FullName.ToUpper().IndexOf("META", StringComparison.Ordinal) == -1)
                                        .OrderBy(e => e.FullName);

                                    // 展開先フォルダの絶対パス(末尾に区切り文字を付与)
                                    var baseFullPath = Path.GetFullPath(string.IsNullOrEmpty(outPutPath) ? "." : outPutPath);
                                    // The trailing separator makes the prefix check below exact;
                                    // without it, a base of C:\out would also accept
                                    // C:\out2\a.xml.
                                    if (!baseFullPath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                                    {
                                        baseFullPath += Path.DirectorySeparatorChar;
                                    }
                                
                                    foreach (var v in entries)
                                    {
                                        // 出力先のファイルパスを作成
                                        var outFile = Path.Combine(outPutPath, v.FullName);
                                        // 展開先フォルダの外を指すエントリは展開しない。
                                        if (!Path.GetFullPath(outFile).StartsWith(baseFullPath, StringComparison.OrdinalIgnoreCase))
                                        {
                                            // An entry whose resolved path leaves the output
                                            // folder, such as "../a.xml", is skipped without a log
                                            // entry and is not added to MeltFileList.
                                            continue;
                                        }
                                        // XMLファイルを抽出して指定したディレクトリへ展開する。
                                        ZipFileExtensions.ExtractToFile(v, outFile, true);
                                        // ファイルを一次パスへ保管
                                        MeltFileList.Add(
                                            new FileRecordCls()
                                            {
                                                Class = NumericalMapClassification.ToDownloadNameValue(NumericalMapClass.土地利用細分メッシュ),
                                                Path  = outFile
                                            });
                                    }
                                }

                                logRec.ResultText = "ファイルを解凍しました。";
                                logRec.JobState = JobStateClass.Successful;
                            }
                            catch (Exception)
                            {
                                // Any exception while opening or extracting the archive lands here
                                // and is logged as Fail. Files already added to MeltFileList stay
                                // there, and the method still returns true.
                                logRec.ResultText = "ファイル解凍時エラー";
                                logRec.JobState = JobStateClass.Fail;
                            }
                        }

                        // プログレスモーダルが開いていれば、メーターをアップする。
                        AddCount();

                        // Progress advances once for every call that reaches this point, whether
                        // the result is Successful, NotFound or Fail. The same logRec object is
                        // then logged with its final state.
                        AddLogText(logRec); 
                    }
                    catch (OperationCanceledException)
                    {
                        // This handler also catches the fifteen-minute timeout, which surfaces as
                        // an OperationCanceledException. Both cases are logged as Canceled,
                        // without a mesh code.
                        AddLogText(new MessageRecord()
                        {
                            JobState   = JobStateClass.Canceled,
                            ResultText = "キャンセルしました。"
                        });
                        // This marks the shared source as cancelled for any other code holding it.
                        // The early return skips the closing delay.
                        CancelState.Cancel();
                        return false;
                    }
                    catch (System.IO.IOException)
                    {
                        // Every IOException from creating, writing or deleting the zip is reported
                        // as a lack of free space, whatever its actual cause.
                        AddLogText(new MessageRecord()
                        {
                            JobState   = JobStateClass.Fail,
                            ResultText = "空き容量が不足しています。"
                        });
                        CancelState.Cancel();
                        return false;
                    }
                    catch (System.Net.Http.HttpRequestException)
                    {
                        // This handler catches both connection failures and error status codes
                        // raised by EnsureSuccessStatusCode, such as 404; all of them are logged
                        // as a connection failure.
                        AddLogText(new MessageRecord()
                        {
                            JobState   = JobStateClass.Fail,
                            ResultText = "サーバへ接続できません。"
                        });
                        CancelState.Cancel();
                        return false;
                    }
                }
            }

            // サーバー側の処理時間(1秒を確保)
            await Task.Delay(1000);
            // true means the request and file write were neither cancelled nor failed. It is also
            // returned after NotFound or an extraction error, so check the log or MeltFileList for
            // actual output. Only this path waits the one second before returning.
            return true;
        }
    }
}
