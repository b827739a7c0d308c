/*
 * Hosts the input fields and runs one download job per button click. A job builds the download
 * target from the parameter file and lets the base-map analyzer list the files. When a land-use
 * layer is requested, it then downloads one land-use archive per distinct first-level mesh.
 * Finally it writes the result file for the host application. The log and progress windows are
 * created once and shared by the analyzer and the land-use downloader through their static
 * properties, so one run must finish before the next uses them.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BrariLor.Class.Analyzer;
using BrariLor.Class.Define;
using BrariLor.Class.DownLoader;
using BrariLor.Class.Remote;
using BrariLor.SubForm;

namespace BrariLor
{
    /// <summary>
    /// メインウィンドウ
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// 進捗ウィンドウの表示位置の基準
        /// </summary>
        public static MainForm MyInstance;

        /// <summary>
        /// Decoded parameter file passed in by Program. It supplies the targets, the host name and
        /// the download folder.
        /// </summary>
        private readonly RemoteParam _param;
        private readonly LogForm _logForm = new LogForm();
        private readonly ProgressForm _progressForm = new ProgressForm();
        private readonly TextBox _meshCodeText = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Location = new Point(12, 30), Size = new Size(160, 110) };
        private readonly TextBox _userIdText = new TextBox { Location = new Point(190, 30), Width = 200 };
        private readonly TextBox _passwordText = new TextBox { UseSystemPasswordChar = true, Location = new Point(190, 80), Width = 200 };
        private readonly Button _runButton = new Button { Text = "実行", Location = new Point(190, 112), Width = 100 };
        private readonly DataGridView _grid = new DataGridView
        {
            Location = new Point(12, 150),
            Size = new Size(760, 300),
            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            ReadOnly = true,
            AllowUserToAddRows = false
        };

        public MainForm(RemoteParam param)
        {
            _param = param;
            // Only the last constructed form is kept here.
            MyInstance = this;
            Text = "基盤地図ダウンロード";
            ClientSize = new Size(784, 462);
            Controls.AddRange(new Control[]
            {
                new Label { Text = "メッシュコード(1行に1つ)", Location = new Point(12, 10), AutoSize = true }, _meshCodeText,
                new Label { Text = "ユーザーID", Location = new Point(190, 10), AutoSize = true }, _userIdText,
                new Label { Text = "パスワード", Location = new Point(190, 60), AutoSize = true }, _passwordText,
                _runButton, _grid
            });
            // The mesh codes are trimmed and blank lines are dropped, so "5339-45\n\n 5339-46 "
            // yields two codes. RunAsync catches its own exceptions, so none reach this async
            // handler.
            _runButton.Click += async (s, e) =>
            {
                var meshCodes = _meshCodeText.Lines.Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
                await RunAsync(_userIdText.Text, _passwordText.Text, meshCodes);
            };
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The log window is placed against the right edge of the main window and shown as an
            // owned form, which the tests use to find its text.
            _logForm.Location = new Point(Right, Top);
            _logForm.Show(this);
        }

        /// <summary>
        /// 基盤地図のファイル一覧を取得し、土地利用細分メッシュをダウンロードして、結果ファイルを書く。
        /// </summary>
        /// <returns>グリッドに表示した項目</returns>
        public async Task<List<DownloadItem>> RunAsync(string userId, string password, List<string> meshCodes)
        {
            var items = new List<DownloadItem>();
            try
            {
                var target = new DownloadTargetClass(_param.TargetTbl.BasicMap.MapRecord);
                // A fresh token source is created for every run, so a cancel from an earlier run
                // does not stop this one.
                BasicMapAnalyzer.CancelState = new CancellationTokenSource();
                using (var analyzer = new BasicMapAnalyzer(userId, password) { LogWindow = _logForm, ProgressView = _progressForm })
                {
                    items.AddRange(await analyzer.Execute(target, meshCodes));
                }

                // Land use is downloaded only when at least one numerical-map record is flagged.
                // Otherwise the result file still gets written with no land-use files.
                if (_param.TargetTbl.NumericalMap.MapRecord.Any(r => r.IsDownload))
                {
                    // The list of unpacked files is static and is cleared so that files from an
                    // earlier run are not reported again.
                    NumericalMapDownloader.MeltFileList.Clear();
                    NumericalMapDownloader.LogFormWindow = _logForm;
                    NumericalMapDownloader.ProgressFromWindow = _progressForm;
                    // The first four characters give the first-level mesh: "5339-45" and "5339-46"
                    // both become "5339", which is downloaded once. A code shorter than four
                    // characters throws here, and the run ends in the catch below.
                    var firstMeshCodes = meshCodes.Select(m => m.Substring(0, 4)).Distinct().ToList();
                    _progressForm.InitProgress();
                    _progressForm.SetProgressMaxValue(firstMeshCodes.Count);
                    _progressForm.SetTitleText("国土数値情報をダウンロードしています。");
                    _progressForm.SetProgressText($"0/{firstMeshCodes.Count}");
                    _progressForm.Show();
                    Form parentForm = this;
                    _progressForm.SetParentCenterPos(in parentForm);
                    try
                    {
                        // For mesh 5339 the address becomes the configured base URL followed by
                        // {landUse}/{landUse}-11/{landUse}-11-5339-jgd_GML.zip.
                        const string landUse = NumericalMapDownloader.LandUserClass;
                        foreach (var meshCode in firstMeshCodes)
                        {
                            var item = new DownloadItem
                            {
                                MapType               = MapClass.NumericalMap,
                                NumericalMapClassCode = NumericalMapClass.土地利用細分メッシュ,
                                MeshCode              = meshCode,
                                ClassName             = NumericalMapClass.土地利用細分メッシュ.ToDownloadNameValue(),
                                DownloadAddress       = ConfigurationManager.AppSettings["NumericalMapUrl"]
                                                        + $"{landUse}/{landUse}-11/{landUse}-11-{meshCode}-jgd_GML.zip"
                            };
                            // The item is added before the download, so the grid and the success
                            // check include it whatever the download returns.
                            items.Add(item);
                            await NumericalMapDownloader.GetNumericalMapFile(item, _param.DownLoadPath);
                        }
                    }
                    finally
                    {
                        // The progress window is hidden even when a download throws or is
                        // canceled.
                        _progressForm.Hide();
                    }
                }

                // NotFound and UnProcessed items still count as success. A single Fail item, such
                // as an analysis error from a wrong password, makes the run a failure.
                var result = new RemoteResult
                {
                    AppName          = _param.HostApp.Name,
                    DownLoadRootPath = _param.DownLoadPath,
                    IsSuccess        = items.All(i => i.DownloadState != JobStateClass.Fail)
                };
                result.NumedicalMapFile.Files = NumericalMapDownloader.MeltFileList;
                // The result file lands in the download folder in Shift_JIS.
                result.Save(Path.Combine(_param.DownLoadPath, RemoteResult.ResultFileName), Encoding.GetEncoding("shift_jis"));
            }
            catch (Exception ex)
            {
                // Any exception ends the run here and is logged as Fail. The result file is then
                // not written.
                _logForm.AddLogText(new MessageRecord { JobState = JobStateClass.Fail, ResultText = ex.Message });
            }
            // The grid receives whatever items were collected, including those gathered before an
            // exception.
            _grid.DataSource = items;
            return items;
        }
    }
}
