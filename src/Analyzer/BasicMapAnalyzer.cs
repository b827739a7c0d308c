/*
 * Looks up downloadable base-map and elevation files on the map download site, one mesh code at a
 * time, and returns them as DownloadItem records. Execute drives the whole process. For each mesh
 * it visits the menu once, then runs a login chain: a pre-login GET, a login POST that yields a
 * postKey, a questionnaire POST carrying that key, and a map-type POST. It then posts the
 * file-list query, parses the returned HTML into items and logs off. Every request builds its own
 * HttpClient but shares the one CookieContainer in _cookie, so the site session carries from step
 * to step. Items that fail or are not listed are still returned, marked Fail or NotFound, so the
 * caller gets a record for each requested item.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BrariLor.Class.Define;
using BrariLor.Class.DownLoader;
using BrariLor.SubForm;
using HtmlAgilityPack;
using HtmlDocument = HtmlAgilityPack.HtmlDocument;
using Uchukamen.Security;

namespace BrariLor.Class.Analyzer
{
    /// <summary>
    /// Holds the login credentials and the cookie session for one or more Execute runs; progress
    /// and log output go to optional forms set through properties, and Dispose releases nothing
    /// because every HttpClient and handler is disposed inside the method that creates it.
    /// </summary>
    public class BasicMapAnalyzer:IDisposable
    {
        /// <summary>
        /// Not used.
        /// </summary>
        private const int TimeOutMs = 30000;
        /// <summary>
        /// Sent as user_id on every login, since each mesh is processed under a fresh login.
        /// </summary>
        private readonly string _userId;
        /// <summary>
        /// Sent as user_pw on every login alongside _userId.
        /// </summary>
        private readonly string _password;
        /// <summary>
        /// Shared by every request so session cookies set by one page reach the next; Execute
        /// replaces it at the start of each run, so cookies from an earlier run are not reused.
        /// </summary>
        private CookieContainer _cookie;
        /// <summary>
        /// May stay null; AddLogText then does nothing.
        /// </summary>
        private LogForm _logWindow;
        /// <summary>
        /// Only stores the credentials and an empty cookie container; no request is made until
        /// Execute.
        /// </summary>
        public BasicMapAnalyzer(string userId, string password)
        {
            // Created here so the field is never null, although Execute creates its own container
            // before it sends any request.
            _cookie = new CookieContainer();
            _userId = userId;
            _password = password;
        }
        /// <summary>
        /// Static, so one token source is shared by all instances. It must be assigned before
        /// Execute reaches a file-list request, because GetFileList reads its Token and the catch
        /// filters read IsCancellationRequested.
        /// </summary>
        public static CancellationTokenSource CancelState { get; set; }
        /// <summary>
        /// Optional log form; when set, DecodeBasicMapPath reports meshes whose list page had no
        /// files to it.
        /// </summary>
        public LogForm LogWindow
        {
            get => _logWindow;
            set => _logWindow = value;
        }
        /// <summary>
        /// Forwards a record to the log form when one is attached and otherwise drops it.
        /// </summary>
        private void AddLogText(MessageRecord rec)
        {
            _logWindow?.AddLogText(rec);
        }

        /// <summary>
        /// Optional progress form; when null, Execute skips all progress updates and runs the same
        /// requests.
        /// </summary>
        public ProgressForm ProgressView { get; set; }

        /// <summary>
        /// Read once from the application settings when the class is first used; every request URL
        /// is this value with a page name appended, so the setting must produce valid URLs when
        /// joined that way.
        /// </summary>
        private static readonly string GsiDownloadUrl = ConfigurationManager.AppSettings["GsiDownloadUrl"];
        /// <summary>
        /// Used only as the Referer header of the login POST.
        /// </summary>
        private const string GsiLoginUrl = "https://fgd.gsi.go.jp/download/login.php";
        /// <summary>
        /// 地理院ダウンロードを実行
        /// </summary>
        /// <param name="target"></param>
        /// <param name="meshCodes"></param>
        /// <returns></returns>
        public async Task<List<DownloadItem>> Execute(DownloadTargetClass target, List<string> meshCodes)
        {
            // Collects items from both passes; the base-map pass adds first and the elevation pass
            // appends after it.
            var result = new List<DownloadItem>();
            try
            {
                // With no base-map items and no elevation requested there is nothing to look up,
                // so the empty list is returned without any network access or progress display.
                if (target.BasicMapItemCount() == 0 && !target.DigitalElevation.IsDownload)
                {
                    return result;
                }

                // Sets up the progress form before the first request so its maximum matches the
                // number of meshes to process.
                if (ProgressView != null)
                {
                    ProgressView.InitProgress();
                    // One progress step per mesh per pass that will run.
                    var meshCount = meshCodes.Count; //自分の要素数
                    // 基盤地図と数値標高の時はWebリクエストが倍になるため。
                    if (target.BasicMapItemCount() > 0 && target.DigitalElevation.IsDownload)
                    {
                        // Both passes visit every mesh, so the total doubles; for example, 3
                        // meshes with base-map items and elevation both requested give a maximum
                        // of 6.
                        meshCount *= 2;
                    }
                    // The progress count advances only after a mesh completes without an
                    // exception, so meshes that end as error items do not move the bar.
                    ProgressView.SetProgressMaxValue(meshCount);
                    ProgressView.SetProgressValue(0);
                    ProgressView.SetTitleText("ホームページを解析しています。");
                    ProgressView.SetProgressText($@"0/{meshCount}");
                    ProgressView.Show();
                    // Centres the progress form on the main form's single instance.
                    Form parentForm = MainForm.MyInstance;
                    ProgressView.SetParentCenterPos(in parentForm);
                    ProgressView.Refresh();
                }

                // Makes sure the menu page is fetched only before the first request of the run,
                // whichever pass runs first.
                var bFirstAccess = true;
                // A new container per run drops any cookies left by a previous run.
                _cookie = new CookieContainer();
                // The base-map pass runs only when at least one base-map item is requested.
                if (target.BasicMapItemCount() > 0)
                {
                    // Meshes are processed one after another, each with its own login, list query
                    // and logoff, so one mesh's session state does not reach the next.
                    foreach (var meshCode in meshCodes)
                    {

                        try
                        {
                            // After the first mesh this flag stays false, so the elevation pass
                            // also skips the menu request.
                            if (bFirstAccess)
                            {
                                // Fetches the menu page with the new container so the cookies it
                                // sets are in place before the login chain starts.
                                await GetMenu(_cookie);
                                bFirstAccess = false;
                            }
                            // ログインページの一連
                            await LoginPageChain(false);
                            // ファイルリストページ
                            string htmlText = await GetFilePage(meshCode.Replace("-", ""), target);
                            // ファイルリストページから、目的とするファイルのパスを取得
                            DecodeBasicMapPath(htmlText, ref result, meshCode, target);
                            // ログオフ
                            await GetLogOff();

                            // Reached only if the list and its decoding succeeded for this mesh.
                            if (ProgressView != null)
                            {
                                ProgressView.AddCount();
                                ProgressView.Refresh();
                            }
                        }
                        catch (SocketException)
                        {
                            // Network failures turn into one Fail item for the mesh and the loop
                            // goes on to the next mesh.
                            var rec = GetErrorRecord(meshCode);
                            result.Add(rec);
                        }
                        catch (AggregateException)
                        {
                            // Also recorded as a single Fail item for this mesh; the loop
                            // continues.
                            var rec = GetErrorRecord(meshCode);
                            result.Add(rec);
                        }
                        // A failed or timed-out request is an error for this mesh; a user cancel
                        // still ends the whole run.
                        catch (Exception ex) when (ex is HttpRequestException || (ex is TaskCanceledException && !CancelState.IsCancellationRequested))
                        {
                            var rec = GetErrorRecord(meshCode);
                            result.Add(rec);
                        }
                    }
                }

                // 数値標高を必要とする処理 1.5分/10mesh
                if (target.DigitalElevation.IsDownload)
                {
                    // Repeats the per-mesh chain for elevation data, with the map type and the
                    // list query switched to the elevation form.
                    foreach (var meshCode in meshCodes)
                    {
                        try
                        {
                            // True here only when the base-map pass did not run.
                            if (bFirstAccess)
                            {
                                await GetMenu(_cookie);
                                bFirstAccess = false;
                            }
                            // Passing true selects the elevation map type before the list request.
                            await LoginPageChain(true);

                            // Dashes are removed for the list query, while the decoder below gets
                            // the mesh code unchanged.
                            string htmlText = await GetFilePage(meshCode.Replace("-", ""), target, true);

                            // Adds at most one NotFound item when the page lists nothing, or one
                            // item per matching listed file.
                            DecodeDemPath(htmlText, ref result, meshCode, target);
                            // ログオフ
                            await GetLogOff();

                            if (ProgressView != null)
                            {
                                ProgressView.AddCount();
                                ProgressView.Refresh();
                            }
                        }
                        catch (SocketException)
                        {
                            // Elevation failures use the elevation error record so the caller can
                            // tell which pass failed.
                            var rec = GetErrorAltiRecord(meshCode);
                            result.Add(rec);
                        }
                        catch (AggregateException)
                        {
                            var rec = GetErrorAltiRecord(meshCode);
                            result.Add(rec);
                        }
                        // A failed or timed-out request is an error for this mesh; a user cancel
                        // still ends the whole run.
                        catch (Exception ex) when (ex is HttpRequestException || (ex is TaskCanceledException && !CancelState.IsCancellationRequested))
                        {
                            var rec = GetErrorAltiRecord(meshCode);
                            result.Add(rec);
                        }
                    }
                }
            }
            finally
            {
                // Runs on normal return and on any exception that leaves Execute, including a user
                // cancel, so the progress form never stays visible.
                if (ProgressView != null)
                {
                    ProgressView.Hide();
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the Fail record for a mesh whose base-map lookup threw; it has no address or size
        /// and both class codes are left undefined.
        /// </summary>
        private DownloadItem GetErrorRecord(string meshCode)
        {
            return new DownloadItem
            {
                MeshCode = meshCode,
                MapType = MapClass.BasicMap,
                BasicMapClassCode = BasicMapClass.未定義,
                NumericalMapClassCode = NumericalMapClass.未定義,
                ClassName = "基盤地図)解析エラー",
                DownloadAddress = "",
                FileSize = 0,
                DownloadState = JobStateClass.Fail
            };
        }

        /// <summary>
        /// Same shape as GetErrorRecord, differing only in ClassName, which marks the elevation
        /// pass.
        /// </summary>
        private DownloadItem GetErrorAltiRecord(string meshCode)
        {
            return new DownloadItem
            {
                MeshCode = meshCode,
                MapType = MapClass.BasicMap,
                BasicMapClassCode = BasicMapClass.未定義,
                NumericalMapClassCode = NumericalMapClass.未定義,
                ClassName = "数値標高)解析エラー",
                DownloadAddress = "",
                FileSize = 0,
                DownloadState = JobStateClass.Fail
            };
        }

        /// <summary>
        /// Runs the login steps in the order the site's pages follow; each step relies on cookies
        /// set by the one before it in the shared container.
        /// </summary>
        private async Task<bool> LoginPageChain(bool isAlti)
        {
            // Visits the questionnaire page before logging in.
            await GetPreLogin(_cookie);
            // Throws HttpRequestException when the response has no postKey, which Execute turns
            // into an error item for the mesh.
            var postKey = await PostLogin(_cookie, _userId, _password);
            // Posts the key just received, so this step cannot run before a successful login.
            await PostEnqueteResult(_cookie, postKey);
            // Selects the base-map or elevation map page; the file-list query sent next follows
            // this choice.
            await PostMapSelType(_cookie, isAlti);
            return true;
        }
        /// <summary>
        /// DLするファイルの一覧を返す。
        /// </summary>
        /// <param name="meshcCode"></param>
        /// <param name="dlTarget"></param>
        /// <returns></returns>
        private async Task<String> GetFilePage(String meshcCode, DownloadTargetClass dlTarget, bool isAlti = false)
        {
            // Thin wrapper that supplies the shared cookie container; meshcCode is expected
            // without dashes, as Execute passes it.
            return await GetFileList(_cookie, meshcCode, dlTarget, isAlti);
        }

        /// <summary>
        /// Thin wrapper that logs off the session held in _cookie.
        /// </summary>
        private async Task<bool> GetLogOff()
        {
            return await GetLogOff(_cookie);
        }
        /// <summary>
        /// ログインページへアクセスする前に必要なアクセスに相当する。
        /// </summary>
        /// <param name="cc"></param>
        /// <returns></returns>
        private async Task<bool> GetPreLogin(CookieContainer cc)
        {
            // Each request builds its own handler over the shared container, and disposing the
            // client and handler here does not clear the cookies kept in the container.
            using (var handler = new HttpClientHandler
            {
                CookieContainer = cc,
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
                UseCookies = true,
            })
            using (var client = new HttpClient(handler))
            {
                // These headers are added to every request so it presents itself as a desktop
                // browser would.
                client.DefaultRequestHeaders.Add("Accept", "text/html, application/xhtml+xml, */*");
                // A browser user-agent string is sent, the same one used by most requests in this
                // class.
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla/5.0 (Windows NT 6.3; Win64; x64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/40.0.2214.111 Safari/537.36");
                client.DefaultRequestHeaders.Add("Accept-Language", "ja");
                client.DefaultRequestHeaders.Connection.Add("keep-alive");
                // Referer names the menu page, the page visited just before in the chain.
                client.DefaultRequestHeaders.Add("Referer", "https://fgd.gsi.go.jp/download/menu.php");
                client.DefaultRequestHeaders.Add("Host", "fgd.gsi.go.jp");
                // This is the only request in the class that turns ExpectContinue off; it is a GET
                // with no body.
                client.DefaultRequestHeaders.ExpectContinue = false;
                // The response is not read; only the cookies it sets in the container matter.
                await client.GetAsync(new Uri(GsiDownloadUrl + "enquete.php"));
            }

            return true;
        }
        /// <summary>
        /// ログイン情報を送信する
        /// </summary>
        /// <param name="cc"></param>
        /// <param name="userId"></param>
        /// <param name="password"></param>
        /// <returns>postKeyを返す。通信時に必要。</returns>
        private async Task<string> PostLogin(CookieContainer cc, string userId, string password)
        {
            // Stays empty only if no handler is built; a response without the postKey input throws
            // instead of returning this value.
            var postKey = "";
            using (var handler = new HttpClientHandler
            {
                CookieContainer = cc,
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
                UseCookies = true,
            })
            {
                // The login POST is the only request here that applies a custom proxy; the other
                // requests build their handlers without one.
                if (ProxySetting.HasUseProxy)
                {
                    // With the Windows-default setting no proxy is assigned here and the handler
                    // keeps its own default.
                    if (ProxySetting.SettingType != ProxyEnum.Use_WindowsDefault)
                    {
                        // Proxy address built as host:port from the saved settings.
                        var address = ProxySetting.Host + @":" + ProxySetting.Port;
                        handler.Proxy = new WebProxy(address);
                        // The saved proxy password is stored encrypted and is decrypted with a
                        // fixed key before use.
                        var encrypted = PasswordEncoder.Decrypt(ProxySetting.Password, "PLACEHOLDER_KEY_A");
                        // The first eight characters of the decrypted text are dropped and the
                        // rest is the password, so the decrypted text must be at least eight
                        // characters long or Substring throws.
                        var pass = encrypted.Substring(8);
                        handler.Proxy.Credentials = new NetworkCredential(ProxySetting.UserName, pass);
                        handler.UseProxy = true;
                    }
                }

                using (var client = new HttpClient(handler))
                {
                    // Form fields of the login form; FormUrlEncodedContent URL-encodes both
                    // values.
                    var dict = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("user_id", userId),
                        new KeyValuePair<string, string>("user_pw", password)
                    };
                    // Encoded as application/x-www-form-urlencoded, the format an HTML form post
                    // uses.
                    var content = new FormUrlEncodedContent(dict);
                    client.DefaultRequestHeaders.Add("Accept", "text/html, application/xhtml+xml, */*");
                    client.DefaultRequestHeaders.Add("User-Agent",
                        "Mozilla/5.0 (Windows NT 6.3; Win64; x64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/40.0.2214.111 Safari/537.36");
                    client.DefaultRequestHeaders.Add("Accept-Language", "ja");
                    client.DefaultRequestHeaders.Connection.Add("keep-alive");
                    client.DefaultRequestHeaders.Add("Referer", GsiLoginUrl);
                    client.DefaultRequestHeaders.Add("Host", "fgd.gsi.go.jp");
                    // Unlike the pre-login GET, this POST has a body and sends the Expect:
                    // 100-continue header.
                    client.DefaultRequestHeaders.ExpectContinue = true;  // 100-Continue: 要求されているかの確認だからデフォルトはTrue?であっている。
                    // The body is read in full because the postKey must be parsed out of the
                    // returned HTML.
                    var postCmd = await client.PostAsync(GsiDownloadUrl + "login.php", content);
                    var responseTxt = await postCmd.Content.ReadAsStringAsync();
                    // HtmlAgilityPack parses the page so the key can be found by XPath instead of
                    // text matching.
                    var hdoc = new HtmlDocument();
                    hdoc.LoadHtml(responseTxt);
                    // The login response must contain an input named postKey. Its value is passed
                    // to the questionnaire post that comes next. A response without it (a failed
                    // login) makes the mesh an error item.
                    var postKeyNode = hdoc.DocumentNode.SelectSingleNode("//input[@name=\"postKey\"]")
                        ?? throw new HttpRequestException("ログインできませんでした。");
                    // A postKey input without a value attribute gives an empty key rather than an
                    // exception.
                    postKey = postKeyNode.GetAttributeValue("value", "");
                }
            }
            return postKey;
        }

        /// <summary>
        /// Applies the proxy settings to an HttpWebRequest: the system proxy for the
        /// Windows-default setting, otherwise host and port; credentials are added only when the
        /// settings ask for user authentication.
        /// </summary>
        private void SetProxy(HttpWebRequest req)
        {
            // When no proxy is configured the request is left untouched.
            if (ProxySetting.HasUseProxy)
            {
                IWebProxy proxyAddress = null;
                if (ProxySetting.SettingType == ProxyEnum.Use_WindowsDefault)
                {
                    // The system proxy is the one configured for the current Windows user.
                    proxyAddress = WebRequest.GetSystemWebProxy();
                }
                else
                {
                    // Builds the proxy from host and port given separately instead of one joined
                    // address string.
                    proxyAddress = new WebProxy(ProxySetting.Host, ProxySetting.Port);
                }

                // Credentials are attached only when the settings ask for user authentication, for
                // both proxy kinds.
                if (ProxySetting.HasUserAuth)//ユーザ認証を求められるかどうかを確認
                {
                    // Uses the same decrypt-then-drop-eight-characters rule as the login method,
                    // but with its own decryption key.
                    proxyAddress.Credentials = new NetworkCredential(ProxySetting.UserName, PasswordEncoder.Decrypt(ProxySetting.Password, "PLACEHOLDER_KEY_B").Substring(8));
                }
                req.Proxy = proxyAddress;
            }
        }
        /// <summary>
        /// Postされたkeyと共に回答結果を送信する。
        /// </summary>
        /// <param name="cc"></param>
        /// <param name="postKey"></param>
        /// <returns></returns>
        private async Task<bool> PostEnqueteResult(CookieContainer cc, string postKey)
        {
            using (var handler = new HttpClientHandler
            {
                CookieContainer = cc,
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
                UseCookies = true
            })
            {
                // A Dictionary works here because every field name occurs once; the postKey from
                // the login response ties this post to the session.
                var dict = new Dictionary<string, string>
                {
                    {"postKey", postKey },
                    {"question1[]", "地形" },
                    {"question2", "" },
                    {"next", "次へ（アンケートの送信も自動で行います）"}
                };
                // The questionnaire answers are fixed values, so this post is the same for every
                // mesh apart from the key.
                var content = new FormUrlEncodedContent(dict);
                using (var client = new HttpClient(handler))
                {
                    client.DefaultRequestHeaders.Add("Pragma", "no-cache");
                    client.DefaultRequestHeaders.Add("Accept", "text/html, application/xhtml+xml, */*");
                    client.DefaultRequestHeaders.Add("User-Agent",
                        "Mozilla/5.0 (Windows NT 6.3; Win64; x64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/40.0.2214.111 Safari/537.36");
                    client.DefaultRequestHeaders.Add("Accept-Language", "ja");
                    client.DefaultRequestHeaders.Connection.Add("keep-alive");
                    client.DefaultRequestHeaders.Add("Referer", "https://fgd.gsi.go.jp/download/enquete.php");
                    client.DefaultRequestHeaders.Add("Host", "fgd.gsi.go.jp");
                    client.DefaultRequestHeaders.ExpectContinue = true;
                    // The response is ignored; the post only advances the session state.
                    await client.PostAsync(new Uri(GsiDownloadUrl + "enqresult.php"), content);
                }
            }
            return true;
        }

        /// <summary>
        /// Opens the menu page with the shared container; Execute calls it once per run before the
        /// first login.
        /// </summary>
        private async Task<bool> GetMenu(CookieContainer cc)
        {
            using (var handler = new HttpClientHandler
            {
                CookieContainer = cc,
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
                UseCookies = true
            })
            using (var client = new HttpClient(handler))
            {
                client.DefaultRequestHeaders.Add("Pragma", "no-cache");
                client.DefaultRequestHeaders.Add("Accept", "text/html, application/xhtml+xml, */*");
                client.DefaultRequestHeaders.Add("User-Agent",
                    "Mozilla/5.0 (Windows NT 6.3; Win64; x64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/40.0.2214.111 Safari/537.36");
                client.DefaultRequestHeaders.Add("Accept-Language", "ja");
                client.DefaultRequestHeaders.Connection.Add("keep-alive");
                client.DefaultRequestHeaders.Add("Host", "fgd.gsi.go.jp");
                client.DefaultRequestHeaders.ExpectContinue = true;
                // Sent without a Referer, since it is the entry point of the chain.
                await client.GetAsync(GsiDownloadUrl + "menu.php");
            }
            return true;
        }

        /// <summary>
        /// Chooses between the base-map page and the elevation page of the site before the file
        /// list is queried.
        /// </summary>
        private async Task<bool> PostMapSelType(CookieContainer cc, bool isAlti)
        {
            using (var handler = new HttpClientHandler
            {
                CookieContainer = cc,
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
                UseCookies = true
            })
            {
                // A list of pairs keeps the field order fixed; data is "1" for elevation and "0"
                // for base maps.
                var dict = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("fmt", "1"),
                    isAlti ? new KeyValuePair<string, string>("data", "1") : new KeyValuePair<string, string>("data", "0")
                };
                var content = new FormUrlEncodedContent(dict);
                using (var client = new HttpClient(handler))
                {
                    client.DefaultRequestHeaders.Add("Pragma", "no-cache");
                    client.DefaultRequestHeaders.Add("Accept", "text/html, application/xhtml+xml, */*");
                    client.DefaultRequestHeaders.Add("User-Agent",
                        "Mozilla/5.0 (Windows NT 6.3; Win64; x64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/40.0.2214.111 Safari/537.36");
                    client.DefaultRequestHeaders.Add("Accept-Language", "ja");
                    client.DefaultRequestHeaders.Connection.Add("keep-alive");
                    client.DefaultRequestHeaders.Add("Referer", "https://fgd.gsi.go.jp/download/menu.php");
                    client.DefaultRequestHeaders.Add("Host", "fgd.gsi.go.jp");
                    client.DefaultRequestHeaders.ExpectContinue = true;
                    // The elevation choice adds the tab=dem query string to the page address.
                    var url = isAlti ? GsiDownloadUrl + "mapGis.php?tab=dem" :
                        GsiDownloadUrl + "mapGis.php";

                    // The response body is not read; the next step depends only on the session.
                    await client.PostAsync(new Uri(url), content);
                }
            }
            return true;
        }


        /// <summary>
        /// 2次メッシュコード内にある三次メッシュ全てにチェックを入れる。
        /// </summary>
        /// <param name="cc"></param>
        /// <param name="meshCode"></param>
        /// <param name="isAlti"></param>
        /// <returns></returns>
        private async Task<string> GetFileList(CookieContainer cc, string meshCode, DownloadTargetClass dlTarget, bool isAlti = false)
        {
            //data=0&fmt=1&mapFlg=1&t1=1&t2=1&t3=1&t4=1&t5=1&t6=1&t7=1&t8=1&t9=1&t10=1&dem_mesh=0&tab=0&mesh5_A=1&mesh5_B=1&mesh10_A=1&mesh10_B=1&fromDate=10000000&untilDate=99991231&mesh2=5438&mesh2Old=&mesh2DEM=&pref=&map=
            //https://fgd.gsi.go.jp/download/list.php
            using (var handler = new HttpClientHandler
            {
                CookieContainer = cc,
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
                UseCookies = true
            })
            using (var client = new HttpClient(handler))
            {
                // Assigned in both branches, each of which returns before the using block ends.
                FormUrlEncodedContent content;
                // Taken from the static CancelState so a user cancel stops the slow list request.
                CancellationToken token;

                // Base-map queries put the mesh in mesh2 and the chosen item flags in t1 to t10;
                // elevation queries use mesh2DEM and leave all t flags at "0".
                if (!isAlti)
                {
                    // A list of pairs rather than a Dictionary, because chkmap is added several
                    // times below and a dictionary cannot hold repeated keys.
                    var dict = new List<KeyValuePair<string, string>>()
                    {
                        new KeyValuePair<string, string>("data", "0"),
                        new KeyValuePair<string, string>("fmt", "1"),
                        new KeyValuePair<string, string>("mapFlg", "1"),
                        new KeyValuePair<string,string>("t1",InflowConditionClassification.ToNumberString(dlTarget.SurveyingReferencePoint.IsDownload)),
                        new KeyValuePair<string,string>("t2",InflowConditionClassification.ToNumberString(dlTarget.SeaSide.IsDownload)),
                        new KeyValuePair<string,string>("t3",InflowConditionClassification.ToNumberString(dlTarget.AdminDistrictBorder.IsDownload)),
                        new KeyValuePair<string,string>("t4",InflowConditionClassification.ToNumberString(dlTarget.RoadEdge.IsDownload)),
                        new KeyValuePair<string,string>("t5",InflowConditionClassification.ToNumberString(dlTarget.Orbit.IsDownload)),
                        new KeyValuePair<string,string>("t6",InflowConditionClassification.ToNumberString(dlTarget.AltitudePoint.IsDownload)),
                        new KeyValuePair<string,string>("t7",InflowConditionClassification.ToNumberString(dlTarget.ShoreLine.IsDownload)),
                        new KeyValuePair<string,string>("t8",InflowConditionClassification.ToNumberString(dlTarget.BuildingOutLine.IsDownload)),
                        new KeyValuePair<string,string>("t9",InflowConditionClassification.ToNumberString(dlTarget.MunicipalityBorder.IsDownload)),
                        new KeyValuePair<string,string>("t10",InflowConditionClassification.ToNumberString(dlTarget.CityBlockBorder.IsDownload)),
                        new KeyValuePair<string, string>("dem_mesh", "0"),
                        new KeyValuePair<string, string>("tab", "0"),
                        new KeyValuePair<string, string>("mesh5_A", "1"),
                        new KeyValuePair<string, string>("mesh5_B", "1"),
                        new KeyValuePair<string, string>("mesh10_A", "1"),
                        new KeyValuePair<string, string>("mesh10_B", "1"),
                        new KeyValuePair<string, string>("fromDate", "10000000"),
                        new KeyValuePair<string, string>("untilDate", "99991231"),
                        new KeyValuePair<string, string>("mesh2", meshCode),
                        new KeyValuePair<string, string>("mesh2Old", ""),
                        new KeyValuePair<string, string>("mesh2DEM", ""),
                        new KeyValuePair<string, string>("map", ""),
                        new KeyValuePair<string, string>("fromY", ""),
                        new KeyValuePair<string, string>("fromM", ""),
                        new KeyValuePair<string, string>("fromD", ""),
                        new KeyValuePair<string, string>("untilY", ""),
                        new KeyValuePair<string, string>("untilM", ""),
                        new KeyValuePair<string, string>("untilD", ""),
                        new KeyValuePair<string, string>("radio6", "select_map"),
                        new KeyValuePair<string, string>("pref", ""),
                        new KeyValuePair<string, string>("textfield2", "")
                    };
                    // The count of requested base-map items sets how many chkmap fields are sent.
                    var count = dlTarget.BasicMapItemCount();
                    for (var i = 0; i < count; i++)
                    {
                        // One chkmap=on field per requested item; for example, 3 requested items
                        // append three identical chkmap=on pairs.
                        dict.Add(new KeyValuePair<string, string>("chkmap", "on"));
                    }

                    // FormUrlEncodedContent writes repeated keys as separate name=value pairs in
                    // list order.
                    content = new FormUrlEncodedContent(dict);
                    client.DefaultRequestHeaders.Add("Accept", "text/html, application/xhtml+xml, */*");
                    client.DefaultRequestHeaders.Add("Pragma", "no-cache");
                    client.DefaultRequestHeaders.Connection.Add("keep-alive");
                    client.DefaultRequestHeaders.Add("User-Agent", "Mozilla/5.0 (Windows NT 6.3; WOW64; rv:35.0) Gecko/20100101 Firefox/35.0");
                    client.DefaultRequestHeaders.Add("Accept-Language", "ja");
                    client.DefaultRequestHeaders.Add("Referer", "https://fgd.gsi.go.jp/download/mapGis.php");
                    client.DefaultRequestHeaders.Add("Host", "fgd.gsi.go.jp");
                    client.DefaultRequestHeaders.ExpectContinue = true;
                    // Throws if CancelState has not been assigned.
                    token = CancelState.Token;
                    // A cancel during this post raises TaskCanceledException; with
                    // IsCancellationRequested true it passes Execute's filters and ends the run.
                    var request = await client.PostAsync(new Uri(GsiDownloadUrl + "list.php"), content, token); //(このあたりは10秒かかる。)
                    // Returns the raw HTML; the callers parse the checkbox inputs out of it.
                    var txt = await request.Content.ReadAsStringAsync();
                    return txt;
                }
                else
                {
                    // Exactly one of these three flags is true when DigitalElevationClass is one
                    // of the three listed types, and that choice sets the mesh-size fields below.
                    var isLaser = dlTarget.DigitalElevationClass == DemType.Dem5MLaser;
                    var isPicture = dlTarget.DigitalElevationClass == DemType.Dem5MPicture;
                    var isAlti10m = dlTarget.DigitalElevationClass == DemType.Dem10M;
                    // For example Dem5MLaser gives mesh5_A=1 and mesh5_B, mesh10_B and dem_mesh
                    // all 0, while Dem10M gives dem_mesh=1 and mesh10_B=1.
                    var dict = new List<KeyValuePair<string, string>>()
                    {
                        new KeyValuePair<string, string>("data", "0"),
                        new KeyValuePair<string, string>("fmt", "1"),
                        new KeyValuePair<string, string>("mapFlg", "1"),
                        new KeyValuePair<string,string>("t1","0"),
                        new KeyValuePair<string,string>("t2","0"),
                        new KeyValuePair<string,string>("t3","0"),
                        new KeyValuePair<string,string>("t4","0"),
                        new KeyValuePair<string,string>("t5","0"),
                        new KeyValuePair<string,string>("t6","0"),
                        new KeyValuePair<string,string>("t7","0"),
                        new KeyValuePair<string,string>("t8","0"),
                        new KeyValuePair<string,string>("t9","0"),
                        new KeyValuePair<string,string>("t10","0"),
                        new KeyValuePair<string, string>("dem_mesh", isAlti10m ? "1" : "0"),
                        new KeyValuePair<string, string>("tab", "1"),
                        new KeyValuePair<string, string>("mesh5_A", isLaser ? "1" : "0"),
                        new KeyValuePair<string, string>("mesh5_B", isPicture ? "1" : "0"),
                        new KeyValuePair<string, string>("mesh10_A", "0"),
                        new KeyValuePair<string, string>("mesh10_B", isAlti10m ? "1" : "0"),
                        new KeyValuePair<string, string>("fromDate", "10000000"),
                        new KeyValuePair<string, string>("untilDate", "99991231"),
                        new KeyValuePair<string, string>("mesh2", ""),
                        new KeyValuePair<string, string>("mesh2Old", ""),
                        new KeyValuePair<string, string>("mesh2DEM", meshCode),
                        new KeyValuePair<string, string>("map", ""),
                        new KeyValuePair<string, string>("fromY", ""),
                        new KeyValuePair<string, string>("fromM", ""),
                        new KeyValuePair<string, string>("fromD", ""),
                        new KeyValuePair<string, string>("untilY", ""),
                        new KeyValuePair<string, string>("untilM", ""),
                        new KeyValuePair<string, string>("untilD", ""),
                        new KeyValuePair<string, string>("radio6", "select_map"),
                        new KeyValuePair<string, string>("pref", ""),
                        new KeyValuePair<string, string>("textfield2", "")

                    };
                    // Same encoding as the base-map branch, without chkmap fields.
                    content = new FormUrlEncodedContent(dict);
                    client.DefaultRequestHeaders.Add("Accept", "text/html, application/xhtml+xml, */*");
                    client.DefaultRequestHeaders.Add("Pragma", "no-cache");
                    client.DefaultRequestHeaders.Connection.Add("keep-alive");
                    client.DefaultRequestHeaders.Add("User-Agent", "Mozilla/5.0 (Windows NT 6.3; WOW64; rv:35.0) Gecko/20100101 Firefox/35.0");
                    client.DefaultRequestHeaders.Add("Accept-Language", "ja");
                    //Referer
                    client.DefaultRequestHeaders.Add("Referer", "https://fgd.gsi.go.jp/download/mapGis.php?tab=dem");
                    client.DefaultRequestHeaders.Add("Host", "fgd.gsi.go.jp");
                    client.DefaultRequestHeaders.ExpectContinue = true;
                    // Also read from the static CancelState, so it must be assigned here too.
                    token = CancelState.Token;
                    // Same list page as the base-map query; the tab and mesh fields decide which
                    // files the page returns.
                    var request = await client.PostAsync(new Uri(GsiDownloadUrl + "list.php"), content, token);
                    var txt = await request.Content.ReadAsStringAsync();
                    return txt;
                }
            }
        }

        /// <summary>
        /// Turns the base-map list page into items: one UnProcessed item for each listed file with
        /// a usable value, and one NotFound item for each requested class no file matched. Items
        /// are appended to result, which the caller owns.
        /// </summary>
        private void DecodeBasicMapPath(string htmlText, ref List<DownloadItem> result, string meshCode, DownloadTargetClass targetClass)
        {
            // Starts with every requested base-map class; classes are removed as files are found,
            // so what is left at the end was not listed.
            var itemList = targetClass.GetBasicMapItemsWithOutElevation();

            var hdoc = new HtmlDocument();
            hdoc.LoadHtml(htmlText);
            // Each listed file appears as a checkbox input named del whose value is the file name.
            var nodes = hdoc.DocumentNode.SelectNodes(@"//input[@type=""checkbox"" ] [@name=""del"" ]");
            // No such checkbox means the page listed no files for this mesh.
            if (nodes == null)
            {
                // データが見つからなかった。
                // ログ情報へエラー記録
                #region 録エラー記録
                var fileName = DateTime.Now.ToString("yyyyMMdd-hhmmss") + "-" + meshCode + ".log";
                // The Log folder sits under the application base directory and is created on first
                // use.
                var logDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
                if (!Directory.Exists(logDir))
                {
                    Directory.CreateDirectory(logDir);
                }
                var textContent = new StringBuilder();
                textContent.Append("MeshCode:" + meshCode);
                textContent.Append(Environment.NewLine);
                textContent.Append("******ダウンロード対象******");

                textContent.Append(Environment.NewLine);
                foreach (var basicMap in targetClass.GetBasicMapItems())
                {
                    textContent.Append(InflowConditionClassification.ToDownloadPathNameValue(basicMap));
                    textContent.Append(Environment.NewLine);
                }
                textContent.Append(Environment.NewLine);
                textContent.Append(@"******受信データ******");
                textContent.Append(Environment.NewLine);
                textContent.Append(htmlText);

                // Overwrites any file of the same name, for example a second failure of the same
                // mesh within the same second.
                File.WriteAllText(Path.Combine(logDir, fileName), textContent.ToString());
                #endregion
                // ログにページにそれはなかったよ。
                var msgRec = new MessageRecord()
                {
                    MeshCode = meshCode,
                    ItemClass = MessageClass.BasicMap,
                    JobState = JobStateClass.NotFound,
                    FileSize = 0,
                    ResultText = "データが見つかりませんでした。"
                };
                // Also reported to the log form, when one is attached.
                AddLogText(msgRec);
                // Every requested class becomes a NotFound item with Index -1 and no address, so
                // the caller still sees each one.
                foreach (var map in itemList)
                {
                    // Same NotFound shape as the leftover items in the else branch, but with Index
                    // -1.
                    var dlItem = new DownloadItem
                    {
                        Index = -1,
                        SearchResutlFiles = "",
                        MeshCode = meshCode,
                        MapType = MapClass.BasicMap,
                        BasicMapClassCode = map,
                        NumericalMapClassCode = NumericalMapClass.未定義,
                        ClassName = InflowConditionClassification.ToDownloadNameValue(map),
                        DownloadAddress = "",
                        FileSize = 0,
                        DownloadState = JobStateClass.NotFound
                    };
                    result.Add(dlItem);
                }
            }
            else
            {
                // Stays empty in this method, so the base-map items get an empty
                // SearchResutlFiles.
                var searchResult = new StringBuilder();
                // Reset to 0 for each listed file, so every base-map item gets Index 0.
                var ctrlIndex = 0;
                foreach (var inputNode in nodes)
                {
                    // Inputs without a value attribute are skipped.
                    var valueAttr = inputNode.Attributes.AttributesWithName("value").ToArray();
                    if (valueAttr.Any())
                    {
                        // The full value is kept as the download address of the item.
                        var currentText = valueAttr[0].Value;//"FG-GML-5438-49-01-DFSB93715340-20070802": 5438 49 01 DFSB93715340 20070802の8要素からなる。
                        ctrlIndex = 0;
                        // Goes up two levels from the checkbox, to the enclosing row when the
                        // input sits in a table cell, and takes the first right-aligned cell as
                        // the size.
                        var selectedNode = inputNode.SelectSingleNode(@"../..//td[@align=""right""]");
                        // The size stays 0 when no such cell exists or its text does not parse as
                        // a number.
                        var size = 0.0;
                        if (selectedNode != null)
                        {
                            if (!double.TryParse(selectedNode.InnerText, out size))
                            {
                                size = 0.0;
                            }
                        }
                        // The class code is taken from the fourth dash-separated part of the file
                        // name.
                        var dlItems = currentText.Split('-');
                        // Values with fewer than five parts are skipped and add no item.
                        if (dlItems.Length >= 5)
                        {
                            // Maps that part to the class code and display name with the project's
                            // classification helpers.
                            var bmapCode = InflowConditionClassification.ToDownloadClassCode(dlItems[3]);
                            var bmapCodeyValue = InflowConditionClassification.ToDownloadNameValue(dlItems[3]);

                            // Listed files start as UnProcessed with their address and parsed
                            // size.
                            var addNewRec = new DownloadItem
                            {
                                Index = ctrlIndex,
                                SearchResutlFiles = searchResult.ToString(),
                                MeshCode = meshCode,
                                MapType = MapClass.BasicMap,
                                BasicMapClassCode = bmapCode,
                                NumericalMapClassCode = NumericalMapClass.未定義,
                                ClassName = bmapCodeyValue,
                                DownloadAddress = currentText,
                                FileSize = size,
                                DownloadState = JobStateClass.UnProcessed
                            };
                            // Every listed file is added, so a class listed twice yields two
                            // items.
                            result.Add(addNewRec);
                            // itemの要素を1個取り出し、そいつがaddNewと同じだったら、消す。
                            foreach (var fRec in itemList.Where(r => r == addNewRec.BasicMapClassCode).ToArray())
                            {
                                // Removes the class from the outstanding list; a second file of
                                // the same class finds nothing left to remove.
                                itemList.Remove(fRec);
                            }
                        }
                    }
                }
                // ここまで来て、残っている要素がある場合は。
                if (itemList.Any())
                {
                    // The classes still left were requested but not listed, and each becomes a
                    // NotFound item with no address.
                    foreach (var map in itemList)
                    {
                        // Index and SearchResutlFiles keep the values left from the loop above.
                        var fNoDlItem = new DownloadItem
                        {
                            Index = ctrlIndex,
                            SearchResutlFiles = searchResult.ToString(),
                            MeshCode = meshCode,
                            MapType = MapClass.BasicMap,
                            BasicMapClassCode = map,
                            NumericalMapClassCode = NumericalMapClass.未定義,
                            ClassName = InflowConditionClassification.ToDownloadNameValue(map),
                            DownloadAddress = "",
                            FileSize = 0,
                            DownloadState = JobStateClass.NotFound
                        };
                        result.Add(fNoDlItem);
                    }
                }
            }
        }

        /// <summary>
        /// Turns the elevation list page into items: one NotFound item when the page lists nothing,
        /// otherwise one UnProcessed item for each listed file whose class part matches the
        /// requested elevation type.
        /// </summary>
        private void DecodeDemPath(string htmlText, ref List<DownloadItem> result, string meshCode, DownloadTargetClass targetClass)
        {
            var hdoc = new HtmlDocument();
            hdoc.LoadHtml(htmlText);
            // Same checkbox selector as the base-map parser.
            var nodes = hdoc.DocumentNode.SelectNodes(@"//input[@type=""checkbox"" ] [@name=""del"" ]");
            // With nothing listed, a single NotFound item is added for the requested elevation
            // class.
            if (nodes == null)
            {
                // The elevation item's class is stored in BasicMapClassCode, as for base-map
                // items.
                var fClass = targetClass.GetDigitalElevationItem();
                // Index and SearchResutlFiles are not set on this item, so it keeps the
                // DownloadItem defaults.
                var addNewRec = new DownloadItem
                {
                    MeshCode = meshCode,
                    BasicMapClassCode = fClass,
                    ClassName = InflowConditionClassification.ToDownloadNameValue(fClass),
                    DownloadAddress = "",
                    MapType = MapClass.BasicMap,
                    FileSize = 0,
                    DownloadState = JobStateClass.NotFound
                };
                // Only one record is added, however many mesh sizes the type covers.
                result.Add(addNewRec);
            }
            else
            {
                // First pass collects every listed value joined by commas, so each item can carry
                // the whole list.
                var searchResult = new StringBuilder();
                // Walks the same nodes as the second loop, in the same order.
                foreach (var inputNode in nodes)
                {
                    var valueAttr = inputNode.Attributes.AttributesWithName("value").ToArray();
                    if (valueAttr.Any())
                    {
                        var currentText = valueAttr[0].Value;
                        // For example values A and B build "A,B," here.
                        searchResult.Append(currentText);
                        searchResult.Append(",");
                    }
                }
                // Drops the trailing comma, so the example becomes "A,B".
                searchResult.Remove(searchResult.Length - 1, 1);
                // Second pass builds the items themselves.
                foreach (var inputNode in nodes)
                {
                    var valueAttr = inputNode.Attributes.AttributesWithName("value").ToArray();
                    if (valueAttr.Any())
                    {
                        var currentText = valueAttr[0].Value;//"FG-GML-5438-49-01-DFSB93715340-20070802": 5438 49 01 DFSB93715340 20070802の8要素からなる。
                        // For "FG-GML-5438-DEM10B-DEMNML20100831" the parts are FG, GML, 5438,
                        // DEM10B and DEMNML20100831, so part 3 is DEM10B.
                        var dlItems = currentText.Split('-');
                        // Values with fewer than five parts are skipped.
                        if (dlItems.Length >= 5)
                        {
                            // chkMesh10B198-01のIndex取得が難しいため、IDで判断。
                            var nodeId = inputNode.Attributes.AttributesWithName("id").ToArray();
                            // Inputs without an id are skipped, because the item Index comes from
                            // the id.
                            if (nodeId.Any())
                            {
                                // Upper-casing does not change the digits that the Index is read
                                // from.
                                var id = nodeId[0].Value.ToUpper();
                                // Stays 0 when the id has no trailing number.
                                var idx = 0;
                                // The length check skips the regex for ids of three characters or
                                // fewer.
                                if (id.Length > 3)
                                {
                                    // The number at the end of the checkbox id becomes the item
                                    // Index, for example 1 for "chkMesh10B1". Ids of three
                                    // characters or fewer, or without such a number, leave it at 0.
                                    int.TryParse(Regex.Match(id, @"\d+$").Value, out idx);
                                }
                                // Maps the requested elevation type to its code in the file names;
                                // the class code and display name of the item both come from it.
                                var classCode = BasicMapDemClassification.ToDownloadCode(targetClass.DigitalElevationClass);
                                var bmapCode = InflowConditionClassification.ToDownloadClassCode(classCode);
                                var bmapCodeyValue = InflowConditionClassification.ToDownloadNameValue(classCode);
                                // The address is rebuilt from the mesh code as passed to this
                                // method and the class code instead of the listed value; for mesh
                                // "5438" and class "DEM10B" it becomes "FG-GML-5438-DEM10B".
                                currentText = "FG-GML-" + meshCode + @"-" + classCode;
                                // Part 3 is upper-cased and any ".ZIP" suffix removed before the
                                // comparison.
                                var downloadClasssCode = dlItems[3].ToUpper().Replace(".ZIP", "");
                                // Listed files of any other elevation type are skipped.
                                if (classCode == downloadClasssCode)
                                {
                                    //样例：0            1    2    3              4                 5
                                    //     <input type="checkbox" name="del" value="FG-GML-5438-DEM10B-DEMNML20100831" id="chkMesh10B1" onclick="GetFileSizeAll('chkMesh10B1', '54549212')">
                                    //    5438 DEM10A DEMNML20131201 (2MB)
                                    var selectNode = inputNode.SelectSingleNode(@"../..//td[@align=""right""]");
                                    var size = 0.0;
                                    if (selectNode != null)
                                    {
                                        if (!double.TryParse(selectNode.InnerText, out size))
                                        {
                                            size = 0.0;
                                        }
                                    }
                                    // The item carries the comma-joined list of every listed file,
                                    // not only its own.
                                    var addNewRec = new DownloadItem
                                    {
                                        Index = idx,
                                        SearchResutlFiles = searchResult.ToString(),
                                        MeshCode = meshCode,
                                        ClassName = bmapCodeyValue,
                                        BasicMapClassCode = bmapCode,
                                        DownloadAddress = currentText,
                                        MapType = MapClass.BasicMap,
                                        FileSize = size,
                                        DownloadState = JobStateClass.UnProcessed
                                    };
                                    // Appended after any items already in result from the base-map
                                    // pass.
                                    result.Add(addNewRec);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the logout page with the shared container, ending the session that the next mesh
        /// will open again with a new login.
        /// </summary>
        private async Task<bool> GetLogOff(CookieContainer cc)
        {
            var recvText = "";
            using (var handler = new HttpClientHandler
            {
                CookieContainer = cc,
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
                UseCookies = true
            })
            using (var client = new HttpClient(handler))
            {
                client.DefaultRequestHeaders.Add("Accept", "text/html, application/xhtml+xml, */*");
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla/5.0 (Windows NT 6.3; Win64; x64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/40.0.2214.111 Safari/537.36");
                client.DefaultRequestHeaders.Add("Accept-Language", "ja");
                client.DefaultRequestHeaders.Connection.Add("keep-alive");
                client.DefaultRequestHeaders.Add("Referer", "https://fgd.gsi.go.jp/download/list.php");
                client.DefaultRequestHeaders.Add("Host", "fgd.gsi.go.jp");
                client.DefaultRequestHeaders.ExpectContinue = true;
                // Referer names the list page, the last page visited before logging out.
                await client.GetAsync(GsiDownloadUrl + "LogOut.php");
            }
            return recvText.Length > 0;
        }

        /// <summary>
        /// Nothing to release: each HttpClient and handler is disposed in the method that creates
        /// it, and the cookie container holds no unmanaged resources.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
