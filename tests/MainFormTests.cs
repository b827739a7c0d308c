using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using BrariLor.Class.DownLoader;
using BrariLor.Class.Remote;
using BrariLor.SubForm;
using Xunit;

namespace BrariLor.Tests
{
    [Collection("site")]
    public class MainFormTests
    {
        private static async Task<(List<DownloadItem> Items, string Log, string DownLoadPath, XElement Result)> Run(string password)
        {
            // A fresh temporary folder keeps files from other runs out of the result.
            var downLoadPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var param = new RemoteParam($@"<Parameter>
  <HostApp Name=""Host1"" />
  <TargetClass>
    <BasicMapInfo>
      <Road Download=""1"" Enabled=""1"" />
      <Building Download=""1"" Enabled=""1"" />
      <Dem Download=""1"" Enabled=""1"" DemType=""10"" />
    </BasicMapInfo>
    <NumericalMap><LandSubdivisionMesh Download=""1"" Enabled=""1"" /></NumericalMap>
  </TargetClass>
  <DownLoadPath>{downLoadPath}</DownLoadPath>
</Parameter>");
            using (var form = new MainForm(param))
            {
                form.Show();
                // RunAsync is called directly instead of through the button, so the returned list
                // can be inspected.
                var items = await form.RunAsync(StandInSite.UserId, password, new List<string> { "5339-45", "5339-46" });
                Assert.True(form.Visible);
                var result = XDocument.Parse(File.ReadAllText(Path.Combine(downLoadPath, "Result.xml"), Encoding.GetEncoding("shift_jis"))).Root;
                // The log window is found as the form's owned LogForm, and its first control is
                // the log text box.
                return (items, form.OwnedForms.OfType<LogForm>().Single().Controls[0].Text, downLoadPath, result);
            }
        }

        [Fact]
        public void RunListsFilesUnpacksLandUseAndWritesResult() => Ui.Run(async () =>
        {
            var (items, log, downLoadPath, result) = await Run(StandInSite.Password);

            // Within each mesh the base-map layers come first, then the elevation items, then one
            // land-use item for the shared first-level mesh 5339.
            Assert.Equal(new[]
            {
                "5339-45 道路縁 UnProcessed",
                "5339-45 建築物の外周線 UnProcessed",
                "5339-46 道路縁 UnProcessed",
                "5339-46 建築物の外周線 NotFound",
                "5339-45 数値標高モデル 10mメッシュ UnProcessed",
                "5339-46 数値標高モデル 10mメッシュ NotFound",
                "5339 土地利用細分メッシュ UnProcessed"
            }, items.Select(i => $"{i.MeshCode} {i.ClassName} {i.DownloadState}").ToArray());
            Assert.Contains("ファイルを解凍しました。", log);
            var unpacked = Path.Combine(downLoadPath, "L03-b-11_5339-jgd.xml");
            Assert.True(File.Exists(unpacked));
            // "0" is the success status, because no item failed.
            Assert.Equal("0", result.Element("Status").Value);
            Assert.Equal("1", result.Element("NumMapFile").Attribute("count").Value);
            Assert.Equal(unpacked, result.Element("NumMapFile").Element("File").Element("Path").Value);
        });

        [Fact]
        public void WrongPasswordGivesErrorItemsAndAFailedResult() => Ui.Run(async () =>
        {
            var (items, _, _, result) = await Run("wrong");

            // A wrong account turns each mesh into one Fail item per phase. Land use is downloaded
            // without the account, so it stays UnProcessed, while the Fail items make the status
            // "1".
            Assert.Equal(new[]
            {
                "5339-45 基盤地図)解析エラー Fail",
                "5339-46 基盤地図)解析エラー Fail",
                "5339-45 数値標高)解析エラー Fail",
                "5339-46 数値標高)解析エラー Fail",
                "5339 土地利用細分メッシュ UnProcessed"
            }, items.Select(i => $"{i.MeshCode} {i.ClassName} {i.DownloadState}").ToArray());
            Assert.Equal("1", result.Element("Status").Value);
        });
    }
}
