/*
 * Holds the settings and state of one map download: the map family and class, mesh code, source
 * address, file size and job state. The constructor runs Init, which gives every property a
 * default. The string properties therefore start empty rather than null, and the enums start at
 * their undefined or unprocessed members.
 */
using BrariLor.Class.Define;
using System;

namespace BrariLor.Class.DownLoader
{
    public class DownloadItem
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DownloadItem()
        {
            Init();
        }

        /// <summary>
        /// 初期化する。
        /// </summary>
        private void Init()
        {
            // A fresh Guid for each instance identifies the item even while Index is still -1; the
            // two are separate values despite the matching summaries.
            PrimaryId             = Guid.NewGuid();
            MapType               = MapClass.None;
            MeshCode              = "";
            BasicMapClassCode     = BasicMapClass.未定義;
            NumericalMapClassCode = NumericalMapClass.未定義;
            ClassName             = "";
            DownloadAddress       = "";
            FileSize              = 0;
            DownloadState         = JobStateClass.UnProcessed;
            // Index starts at -1, outside any zero-based position, until the owner assigns one.
            Index                 = -1;
            SearchResutlFiles     = "";
    }

    /// <summary>
    /// インデックスを表す値を取得または設定する
    /// </summary>
    public Guid PrimaryId { get; set; }

        /// <summary>
        /// インデックスを表す値を取得または設定する
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 検索キー(凡例検索の出力ファイルに含まれるキー)を取得または設定する
        /// </summary>
        public string SearchResutlFiles { get; set; }

        /// <summary>
        /// メッシュコードを取得または設定する
        /// </summary>
        public string MeshCode { get; set; }

        /// <summary>
        /// 地図分類を取得または設定する
        /// </summary>
        public MapClass MapType { get; set; }

        /// <summary>
        /// 基盤地図のクラスコードを取得または設定する
        /// </summary>
        public BasicMapClass BasicMapClassCode { get; set; }

        /// <summary>
        /// 国土数値のクラスコードを取得または設定する
        /// </summary>
        public NumericalMapClass NumericalMapClassCode { get; set; }

        /// <summary>
        /// クラス名称を取得または設定する
        /// </summary>
        public string ClassName { get; set; }

        /// <summary>
        /// ダウンロードアドレスを取得または設定する
        /// </summary>
        public string DownloadAddress { get; set; }

        /// <summary>
        /// ファイルサイズを取得または設定する
        /// </summary>
        public double FileSize { get; set; }

        /// <summary>
        /// ダウンロード状態を取得または設定する
        /// </summary>
        public JobStateClass DownloadState { get; set; }

    }
}
