/*
 * Turns the parameter file's base-map records into a fixed set of ten layer slots plus one
 * elevation slot, and answers which map classes should be downloaded. The constructor fills every
 * slot from the record list. Layers without a record get a placeholder that carries only the class
 * code. The query methods then read the slots in a fixed order, so the order of the returned class
 * lists is the order of the properties, not the order of the parameter file.
 */
using System.Collections.Generic;
using System.Linq;
using BrariLor.Class.Remote;

namespace BrariLor.Class.Define
{
    /// <summary>
    /// ダウンロード対象(基盤地図の10項目と数値標高モデル)
    /// </summary>
    public class DownloadTargetClass
    {
        /// <summary>
        /// Each record of the parameter file stands for its class code; a layer with no record is
        /// not downloaded, and a record of a DEM class becomes DigitalElevation.
        /// </summary>
        /// <param name="records">パラメータファイルの基盤地図レコード</param>
        public DownloadTargetClass(IEnumerable<BasicMapRecord> records)
        {
            // The records are copied once into a list, because the lookup below scans them eleven
            // or more times and the source may be a one-pass sequence.
            var list = records.ToList();
            // When the file holds two records for the same class, only the first is used. The
            // fallback record has its class code set, so GetBasicMapItemsWithOutElevation can
            // still report a class for it if its flag is set.
            BasicMapRecord Find(BasicMapClass code) =>
                list.FirstOrDefault(r => r.BasicMapClassCode == code) ?? new BasicMapRecord { BasicMapClassCode = code };

            SurveyingReferencePoint = Find(BasicMapClass.測量の基準点);
            SeaSide                 = Find(BasicMapClass.海岸線);
            AdminDistrictBorder     = Find(BasicMapClass.行政区画の境界線及び代表点);
            RoadEdge                = Find(BasicMapClass.道路縁);
            Orbit                   = Find(BasicMapClass.軌道の中心線);
            AltitudePoint           = Find(BasicMapClass.標高点);
            ShoreLine               = Find(BasicMapClass.水涯線);
            BuildingOutLine         = Find(BasicMapClass.建築物の外周線);
            MunicipalityBorder      = Find(BasicMapClass.市町村の町若しくは字の境界線及び代表点);
            CityBlockBorder         = Find(BasicMapClass.街区の境界線及び代表点);

            // These are the defaults left in place when no elevation record is present: an empty
            // record and DemType.None.
            DigitalElevation      = new BasicMapRecord();
            DigitalElevationClass = DemType.None;
            // Every DEM type is checked in this order and a later match overwrites an earlier one.
            // If the file holds both a 5 m laser and a 10 m record, the 10 m one wins.
            foreach (var dem in new[] { DemType.Dem5MLaser, DemType.Dem5MPicture, DemType.Dem10M })
            {
                var rec = list.FirstOrDefault(r => r.BasicMapClassCode == dem.ToDownloadCode().ToDownloadClassCode());
                if (rec != null)
                {
                    DigitalElevation      = rec;
                    DigitalElevationClass = dem;
                }
            }
        }

        /// <summary>t1 測量の基準点</summary>
        public BasicMapRecord SurveyingReferencePoint { get; set; }
        /// <summary>t2 海岸線</summary>
        public BasicMapRecord SeaSide { get; set; }
        /// <summary>t3 行政区画の境界線及び代表点</summary>
        public BasicMapRecord AdminDistrictBorder { get; set; }
        /// <summary>t4 道路縁</summary>
        public BasicMapRecord RoadEdge { get; set; }
        /// <summary>t5 軌道の中心線</summary>
        public BasicMapRecord Orbit { get; set; }
        /// <summary>t6 標高点</summary>
        public BasicMapRecord AltitudePoint { get; set; }
        /// <summary>t7 水涯線</summary>
        public BasicMapRecord ShoreLine { get; set; }
        /// <summary>t8 建築物の外周線</summary>
        public BasicMapRecord BuildingOutLine { get; set; }
        /// <summary>t9 市町村の町若しくは字の境界線及び代表点</summary>
        public BasicMapRecord MunicipalityBorder { get; set; }
        /// <summary>t10 街区の境界線及び代表点</summary>
        public BasicMapRecord CityBlockBorder { get; set; }

        /// <summary>
        /// 数値標高モデル
        /// </summary>
        public BasicMapRecord DigitalElevation { get; set; }

        /// <summary>
        /// 数値標高モデルの種類
        /// </summary>
        public DemType DigitalElevationClass { get; set; }

        /// <summary>
        /// A new array is built on every access, always in t1 to t10 order. This order decides the
        /// order of the lists returned below, for example 道路縁 (t4) before 建築物の外周線 (t8).
        /// </summary>
        private IEnumerable<BasicMapRecord> BasicMaps => new[]
        {
            SurveyingReferencePoint, SeaSide, AdminDistrictBorder, RoadEdge, Orbit,
            AltitudePoint, ShoreLine, BuildingOutLine, MunicipalityBorder, CityBlockBorder
        };

        /// <summary>
        /// ダウンロードする基盤地図(数値標高を除く)の件数
        /// </summary>
        public int BasicMapItemCount()
        {
            return BasicMaps.Count(r => r.IsDownload);
        }

        /// <summary>
        /// ダウンロードする基盤地図(数値標高を除く)の分類
        /// </summary>
        public List<BasicMapClass> GetBasicMapItemsWithOutElevation()
        {
            return BasicMaps.Where(r => r.IsDownload).Select(r => r.BasicMapClassCode).ToList();
        }

        /// <summary>
        /// ダウンロードする基盤地図と数値標高の分類
        /// </summary>
        public List<BasicMapClass> GetBasicMapItems()
        {
            var items = GetBasicMapItemsWithOutElevation();
            // The elevation class is added only when its record is flagged, and it always comes
            // after the ten layers.
            if (DigitalElevation.IsDownload)
            {
                items.Add(GetDigitalElevationItem());
            }
            return items;
        }

        /// <summary>
        /// 数値標高モデルの分類
        /// </summary>
        public BasicMapClass GetDigitalElevationItem()
        {
            // The class is derived from DigitalElevationClass, not from the stored record. When no
            // elevation record was found, this converts DemType.None.
            return DigitalElevationClass.ToDownloadCode().ToDownloadClassCode();
        }
    }
}
