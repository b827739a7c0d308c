/*
 * Turns a NumericalMapClass into its Japanese name, which the downloader uses to tag extracted
 * files. 未定義 and 土地利用細分メッシュ each return their own name, and any other value throws
 * ArgumentOutOfRangeException.
 */
using System;

namespace BrariLor.Class.Define
{
    /// <summary>
    /// 国土数値情報の拡張メソッド
    /// </summary>
    public static class NumericalMapClassification
    {
        /// <summary>
        /// 国土数値情報の用のクラスコードを名称へ変換する。
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ToDownloadNameValue(this NumericalMapClass value)
        {
            switch (value)
            {
                case NumericalMapClass.未定義:
                    return "未定義";
                case NumericalMapClass.土地利用細分メッシュ:
                    return "土地利用細分メッシュ";
                default:
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }
    }
    
    
    
}
