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
        private static readonly string DownLoadPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        private static async Task<(List<DownloadItem> Items, string Log)> Run(string password)
        {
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
  <DownLoadPath>{DownLoadPath}</DownLoadPath>
</Parameter>");
            using (var form = new MainForm(param))
            {
                form.Show();
                var items = await form.RunAsync(StandInSite.UserId, password, new List<string> { "5339-45", "5339-46" });
                Assert.True(form.Visible);
                return (items, form.OwnedForms.OfType<LogForm>().Single().Controls[0].Text);
            }
        }

        [Fact]
        public void RunListsFilesUnpacksLandUseAndWritesResult() => Ui.Run(async () =>
        {
            var (items, log) = await Run(StandInSite.Password);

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
            var unpacked = Path.Combine(DownLoadPath, "L03-b-11_5339-jgd.xml");
            Assert.True(File.Exists(unpacked));
            var result = XDocument.Parse(File.ReadAllText(Path.Combine(DownLoadPath, "Result.xml"), Encoding.GetEncoding("shift_jis"))).Root;
            Assert.Equal("1", result.Element("NumMapFile").Attribute("count").Value);
            Assert.Equal(unpacked, result.Element("NumMapFile").Element("File").Element("Path").Value);
        });

        [Fact]
        public void WrongPasswordIsLoggedAsFailureAndTheWindowStays() => Ui.Run(async () =>
        {
            var (items, log) = await Run("wrong");

            Assert.Empty(items);
            Assert.Contains("\tFail\t", log);
        });
    }
}
