/*
 * Plain holders for the file lists reported in the result: one record type with a class and a full
 * path, a basic-map variant that adds a building flag, and three list wrappers. Constructors set
 * strings to empty and lists to new empty lists, so a fresh result encodes as empty sections
 * rather than failing on null.
 */
namespace BrariLor.Class.Remote {
    using System.Collections.Generic;

    /// <summary>
    /// 基本情報
    /// </summary>
    public class FileRecordCls {
        public FileRecordCls() {
            this.Class = "";
            this.Path = "";
        }
        /// <summary>
        /// ファイル（分類）
        /// </summary>
        public string Class { get; set; }

        /// <summary>
        /// パス（フルパス）
        /// </summary>
        public string Path { get; set; }
    }

    /// <summary>
    /// 基盤地図系
    /// </summary>
    public class BasicMapFileRecordCls : FileRecordCls {
        public BasicMapFileRecordCls() {
            // Written to the result as 1 or 0 beside the MapFile entry.
            this.IsBuilding = false;
        }
        /// <summary>
        /// 建物判別用
        /// </summary>
        public bool IsBuilding { get; set; }
    }
    
    /// <summary>
    /// 基盤地図出力情報
    /// </summary>
    public class MapFileCls {
        public MapFileCls() {
            this.Files = new List<BasicMapFileRecordCls>();
        }
        /// <summary>
        /// Only the basic-map list holds the building-flag variant.
        /// </summary>
        public List<BasicMapFileRecordCls> Files { get; set; }
    }

    /// <summary>
    /// Dem系
    /// </summary>
    public class DemFileCls {
        public DemFileCls() {
            this.Files = new List<FileRecordCls>();
        }
        public List<FileRecordCls> Files { get; set; }
    }

    /// <summary>
    /// 数値地図系
    /// </summary>
    public class NumedicalMapFileCls {
        public NumedicalMapFileCls() {
            this.Files = new List<FileRecordCls>();

        }
        /// <summary>
        /// ファイルリスト
        /// </summary>
        public List<FileRecordCls> Files { get; set; }
    }

}
