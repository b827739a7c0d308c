using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using BrariLor.Class.Define;
using BrariLor.Class.Remote;
using Xunit;

namespace BrariLor.Tests
{
    public class RemoteTests
    {
        /// <summary>
        /// River is not a known layer and Building is switched off. The DEM entry is also off, but
        /// its attributes are ignored.
        /// </summary>
        public const string ParamXml = @"<Parameter>
  <HostApp Name=""Host1"" />
  <TargetClass>
    <BasicMapInfo>
      <Road Download=""1"" Enabled=""1"" />
      <Building Download=""0"" Enabled=""0"" />
      <Dem Download=""0"" Enabled=""0"" DemType=""10"" />
      <River Download=""1"" Enabled=""1"" />
    </BasicMapInfo>
    <NumericalMap>
      <LandSubdivisionMesh Download=""1"" Enabled=""1"" />
    </NumericalMap>
  </TargetClass>
  <DownLoadPath>C:\data</DownLoadPath>
</Parameter>";

        [Fact]
        public void ParameterFileDecodesToRecordsAndPath()
        {
            var param = new RemoteParam(ParamXml);

            Assert.False(param.IsDecodeFail);
            Assert.Equal("Host1", param.HostApp.Name);
            Assert.Equal(@"C:\data", param.DownLoadPath);
            var records = param.TargetTbl.BasicMap.MapRecord;
            // Records keep the element order, and the unknown River element becomes 未定義.
            Assert.Equal(
                new[] { BasicMapClass.道路縁, BasicMapClass.建築物の外周線, BasicMapClass.数値標高モデル10M, BasicMapClass.未定義 },
                records.Select(r => r.BasicMapClassCode).ToArray());
            // A DEM entry is switched on whatever its attributes say.
            Assert.Equal(new[] { true, false, true, true }, records.Select(r => r.IsDownload).ToArray());
            var mesh = Assert.Single(param.TargetTbl.NumericalMap.MapRecord);
            Assert.Equal(NumericalMapClass.土地利用細分メッシュ, mesh.NumericalMapClassCode);
            Assert.True(mesh.IsDownload);
        }

        [Theory]
        [InlineData("<Parameter><TargetClass><BasicMapInfo><Road Enabled=\"1\" /></BasicMapInfo></TargetClass></Parameter>")]
        [InlineData("<Parameter><HostApp Name=\"x\"></Parameter>")]
        public void BrokenParameterFileSetsDecodeFail(string xml)
        {
            var param = new RemoteParam(xml);

            Assert.True(param.IsDecodeFail);
            // The target table exists even after a failure, so callers can read it without a null
            // check.
            Assert.NotNull(param.TargetTbl);
        }

        [Fact]
        public void ResultIsSavedInShiftJisWithCountsAndWithoutMissingMapFiles()
        {
            // One base-map file exists on disk and one does not. The land-use file is never
            // created.
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var existing = Path.Combine(dir, "road.xml");
            File.WriteAllText(existing, "<x/>");
            var result = new RemoteResult { AppName = "Host1", DownLoadRootPath = dir };
            result.BasicMapFile.Files.Add(new BasicMapFileRecordCls { Class = "道路縁", Path = existing });
            result.BasicMapFile.Files.Add(new BasicMapFileRecordCls { Class = "建築物の外周線", Path = Path.Combine(dir, "missing.xml"), IsBuilding = true });
            result.NumedicalMapFile.Files.Add(new FileRecordCls { Class = "土地利用細分メッシュ", Path = Path.Combine(dir, "l03.xml") });
            var path = Path.Combine(dir, RemoteResult.ResultFileName);

            result.Save(path, Encoding.GetEncoding("shift_jis"));

            var text = File.ReadAllText(path, Encoding.GetEncoding("shift_jis"));
            // The XML declaration names the encoding the file was written in.
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"shift_jis\"", text);
            var root = XDocument.Parse(text).Root;
            // IsSuccess was left false, so the host reads an abnormal end.
            Assert.Equal("1", root.Element("Status").Value);
            var mapFile = root.Element("MapFile");
            // The missing building file is left out, so the count is 1 and the only entry is the
            // existing road file.
            Assert.Equal("1", mapFile.Attribute("count").Value);
            Assert.Equal(existing, mapFile.Element("File").Element("Path").Value);
            // No elevation file was added, so the DemFile section is written with a count of 0.
            Assert.Equal("0", root.Element("DemFile").Attribute("count").Value);
            // The land-use entry is counted although its file does not exist on disk.
            Assert.Equal("1", root.Element("NumMapFile").Attribute("count").Value);
            Assert.Equal("土地利用細分メッシュ", root.Element("NumMapFile").Element("File").Element("Class").Value);
        }
    }
}
