/*
 * Maps each DemType to the short code and the display name used when offering elevation-model
 * downloads. Both methods are plain switches: None gets a value of its own, and any value outside
 * the four declared members throws ArgumentOutOfRangeException.
 */
using System;

namespace BrariLor.Class.Define
{
    /// <summary>
    /// DEMに関する拡張メソッドを記載する。
    /// </summary>
    public static class BasicMapDemClassification
    {

        /// <summary>
        /// 基盤地図のDemを国土地理院HPからダウンロードするため用のコードへ変換する
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ToDownloadCode(this DemType value)
        {
            // These codes match what InflowConditionClassification.ToStringValue returns for the
            // matching BasicMapClass members. For example, Dem5MLaser and 数値標高モデル5Mレーザ both give
            // "DEM5A", so the two tables must be kept in step.
            switch (value)
            {
                case DemType.None:
                    return "";
                case DemType.Dem5MLaser:
                    return "DEM5A";
                case DemType.Dem5MPicture:
                    return "DEM5B";
                case DemType.Dem10M:
                    return "DEM10B";
                default:
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }

        /// <summary>
        /// 基盤地図のDemを国土地理院HP用のコードをダウンロードの名称へ変換する
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ToDownloadName(this DemType value)
        {
            switch (value)
            {
                case DemType.None:
                    return "未定義";
                case DemType.Dem5MLaser:
                    return "5mメッシュ(レーザー)";
                case DemType.Dem5MPicture:
                    return "5mメッシュ(写真)";
                case DemType.Dem10M:
                    return "10mメッシュ";
                default:
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }
    }
}
