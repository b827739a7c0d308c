/*
 * Gives the Japanese label for a MapClass. None becomes an empty string, the two map families get
 * their names, and any value outside the three declared members throws
 * ArgumentOutOfRangeException.
 */
using System;

namespace BrariLor.Class.Define
{
    /// <summary>
    /// 地図の分類用拡張メソッド
    /// </summary>
    public static class MapClassification
    {
        /// <summary>
        /// 地図の分類を文字列へ変換する。
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ToStringValue(this MapClass value)
        {
            switch (value)
            {
                case MapClass.None:
                    return "";
                case MapClass.BasicMap:
                    return "基盤地図";
                case MapClass.NumericalMap:
                    return "国土数値";
                default:
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }
    }
}
