using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrariLor.Class.Analyzer;
using BrariLor.Class.Define;
using BrariLor.Class.DownLoader;
using BrariLor.Class.Remote;
using Xunit;

namespace BrariLor.Tests
{
    [Collection("site")]
    public class BasicMapAnalyzerTests
    {
        private static Task<List<DownloadItem>> Execute(string basicMapInfo, params string[] meshCodes)
        {
            // Only the BasicMapInfo content matters here, so the root element name is arbitrary.
            var param = new RemoteParam($"<P><TargetClass><BasicMapInfo>{basicMapInfo}</BasicMapInfo></TargetClass></P>");
            // The analyzer reads this static source, so each call sets a new one as MainForm does.
            BasicMapAnalyzer.CancelState = new CancellationTokenSource();
            var analyzer = new BasicMapAnalyzer(StandInSite.UserId, StandInSite.Password);
            return analyzer.Execute(new DownloadTargetClass(param.TargetTbl.BasicMap.MapRecord), meshCodes.ToList());
        }

        [Fact]
        public async Task LayersAreListedAndMissingOnesAreNotFound()
        {
            // The folder is cleared first, so the single file asserted below can only come from
            // this run.
            var logDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            if (Directory.Exists(logDir))
            {
                Directory.Delete(logDir, true);
            }

            // Three meshes with two layers give six items, three of which the site has no file
            // for.
            var items = await Execute(@"<Road Download=""1"" Enabled=""1"" /><Building Download=""1"" Enabled=""1"" />",
                "5339-45", "5339-46", "5339-47");

            // Listed files stay UnProcessed because Execute only lists them. Missing ones have an
            // empty address and a size of 0.
            var summary = items.Select(i => $"{i.MeshCode} {i.BasicMapClassCode} {i.DownloadState} {i.DownloadAddress} {i.FileSize}");
            Assert.Equal(new[]
            {
                "5339-45 道路縁 UnProcessed FG-GML-533945-06-20160401 254310",
                "5339-45 建築物の外周線 UnProcessed FG-GML-533945-11-20160401 612044",
                "5339-46 道路縁 UnProcessed FG-GML-533946-06-20160401 198222",
                "5339-46 建築物の外周線 NotFound  0",
                "5339-47 道路縁 NotFound  0",
                "5339-47 建築物の外周線 NotFound  0"
            }, summary.ToArray());
            // A page with no files is written under Log with the requested layers.
            var log = File.ReadAllText(Assert.Single(Directory.GetFiles(logDir)));
            Assert.StartsWith("MeshCode:5339-47", log);
            Assert.Contains("建築物の外周線", log);
        }

        [Fact]
        public async Task ElevationFileOfTheRequestedClassIsListed()
        {
            // DemType="10" selects 数値標高モデル10M. One item per mesh is expected.
            var items = await Execute(@"<Dem Download=""1"" Enabled=""1"" DemType=""10"" />", "5339-45", "5339-46");

            Assert.Equal(2, items.Count);
            var found = items[0];
            Assert.Equal(JobStateClass.UnProcessed, found.DownloadState);
            Assert.Equal(BasicMapClass.数値標高モデル10M, found.BasicMapClassCode);
            Assert.Equal("FG-GML-5339-45-DEM10B", found.DownloadAddress);
            Assert.Equal(1843200, found.FileSize);
            Assert.Equal(1, found.Index);
            // The missing mesh still carries its mesh code and the requested elevation class.
            Assert.Equal(JobStateClass.NotFound, items[1].DownloadState);
            Assert.Equal("5339-46", items[1].MeshCode);
            Assert.Equal(BasicMapClass.数値標高モデル10M, items[1].BasicMapClassCode);
        }
    }
}
