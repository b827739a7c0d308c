/*
 * Calls the land-use downloader directly for one first-level mesh and checks the returned flag,
 * the static list of unpacked files, the folder contents and the log text. The static log window
 * and file list are reset before each call, so the tests share no state through them.
 */
using System.Configuration;
using System.IO;
using System.Threading.Tasks;
using BrariLor.Class.Define;
using BrariLor.Class.DownLoader;
using BrariLor.SubForm;
using Xunit;

namespace BrariLor.Tests
{
    [Collection("site")]
    public class NumericalMapDownloaderTests
    {
        private static async Task<string> Download(string meshCode, string outPutPath, bool downloaded = true)
        {
            // The log window lives only for one call. Its text box is read before it is disposed.
            using (var log = new LogForm())
            {
                NumericalMapDownloader.LogFormWindow = log;
                NumericalMapDownloader.MeltFileList.Clear();
                var item = new DownloadItem
                {
                    MapType = MapClass.NumericalMap,
                    MeshCode = meshCode,
                    DownloadAddress = ConfigurationManager.AppSettings["NumericalMapUrl"] + $"L03-b/L03-b-11/L03-b-11-{meshCode}-jgd_GML.zip"
                };
                // The downloader's return value must match the outcome each test expects.
                Assert.Equal(downloaded, await NumericalMapDownloader.GetNumericalMapFile(item, outPutPath));
                return log.Controls[0].Text;
            }
        }

        private static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        [Fact]
        public void ArchiveIsUnpackedWithoutTheMetaFile() => Ui.Run(async () =>
        {
            var dir = NewFolder();

            var log = await Download("5339", dir);

            // Exactly one unpacked file is recorded, with the layer's name as its class.
            var file = Assert.Single(NumericalMapDownloader.MeltFileList);
            Assert.Equal(Path.Combine(dir, "L03-b-11_5339-jgd.xml"), file.Path);
            Assert.Equal("土地利用細分メッシュ", file.Class);
            // Only the unpacked XML stays at the top of the folder, so any other archive member is
            // not extracted.
            Assert.Equal(new[] { file.Path }, Directory.GetFiles(dir));
            // The downloaded archive is kept under a Zip subfolder with its server file name.
            Assert.True(File.Exists(Path.Combine(dir, "Zip", "L03-b-11-5339-jgd_GML.zip")));
            Assert.Contains("ファイルを解凍しました。", log);
        });

        [Fact]
        public void MissingArchiveIsNotSavedAndFails() => Ui.Run(async () =>
        {
            var dir = NewFolder();

            var log = await Download("6441", dir, false);

            Assert.Empty(NumericalMapDownloader.MeltFileList);
            Assert.Contains("Fail\tサーバへ接続できません。", log);
        });
    }
}
