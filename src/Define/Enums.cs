/*
 * Holds the codes shared by the parameter decoding, the download lists, the log and the proxy
 * settings. The first member of each enum is its default zero value.
 */
namespace BrariLor.Class.Define
{
    /// <summary>
    /// 地図の分類
    /// </summary>
    public enum MapClass
    {
        None,
        BasicMap,
        NumericalMap
    }

    /// <summary>
    /// 基盤地図の分類
    /// </summary>
    public enum BasicMapClass
    {
        /// <summary>
        /// Zero value. An element the parameter decoder does not know, such as River in the tests,
        /// decodes to this class.
        /// </summary>
        未定義,
        測量の基準点,
        海岸線,
        行政区画の境界線及び代表点,
        道路縁,
        軌道の中心線,
        標高点,
        水涯線,
        建築物の外周線,
        市町村の町若しくは字の境界線及び代表点,
        街区の境界線及び代表点,
        数値標高モデル5Mレーザ,
        数値標高モデル5M写真,
        数値標高モデル10M
    }

    /// <summary>
    /// 国土数値情報の分類
    /// </summary>
    public enum NumericalMapClass
    {
        未定義,
        土地利用細分メッシュ
    }

    /// <summary>
    /// 数値標高モデルの種類
    /// </summary>
    public enum DemType
    {
        None,
        Dem5MLaser,
        Dem5MPicture,
        Dem10M
    }

    /// <summary>
    /// 処理状態
    /// </summary>
    public enum JobStateClass
    {
        /// <summary>
        /// Zero value. Files that have been listed but not yet fetched stay in this state. Only
        /// Fail makes the run count as failed.
        /// </summary>
        UnProcessed,
        Successful,
        Fail,
        NotFound,
        Canceled
    }

    /// <summary>
    /// ログメッセージの分類
    /// </summary>
    public enum MessageClass
    {
        BasicMap,
        NumericalMap
    }

    /// <summary>
    /// プロキシの設定方法
    /// </summary>
    public enum ProxyEnum
    {
        /// <summary>
        /// ProxySetting parses the configured text by these member names, so the config value must
        /// spell a name exactly.
        /// </summary>
        Use_WindowsDefault,
        Use_HostAndPort
    }
}
