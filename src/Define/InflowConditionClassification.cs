using System;

namespace BrariLor.Class.Define
{
    /// <summary>
    /// フォルダの不正チェック条件拡張メソッド
    /// </summary>
    public static class InflowConditionClassification
    {
        /// <summary>
        /// 論理値をテーブル値(0 or 1)へ変換する拡張メソッド
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ToNumberString(this bool value)
        {
            // Only two outputs exist: true gives "1" and false gives "0".
            return value ? "1" : "0";
        }

        /// <summary>
        /// 基盤地図分類コードタイプ
        /// </summary>
        /// <param name="value">基盤地図タイプ</param>
        /// <returns>基盤地図のコード番号</returns>
        public static string ToStringValue(this BasicMapClass value)
        {
            // Vector classes use zero-padded two-digit codes and elevation models use DEM-prefixed
            // codes. The numbering has gaps (03, 04 and 07 do not appear), so a code cannot be
            // computed from its neighbours. 未定義 is not listed and falls to the throwing default.
            switch (value)
            {
                case BasicMapClass.測量の基準点:
                    return "01";
                case BasicMapClass.海岸線:
                    return "02";
                case BasicMapClass.行政区画の境界線及び代表点:
                    return "05";
                case BasicMapClass.道路縁:
                    return "06";
                case BasicMapClass.軌道の中心線:
                    return "08";
                case BasicMapClass.標高点:
                    return "09";
                case BasicMapClass.水涯線:
                    return "10";
                case BasicMapClass.建築物の外周線:
                    return "11";
                case BasicMapClass.市町村の町若しくは字の境界線及び代表点:
                    return "12";
                case BasicMapClass.街区の境界線及び代表点:
                    return "13";
                case BasicMapClass.数値標高モデル5Mレーザ:
                    return "DEM5A";
                case BasicMapClass.数値標高モデル5M写真:
                    return "DEM5B";
                case BasicMapClass.数値標高モデル10M:
                    return "DEM10B";
                default:
                    // Unlike the DemType methods, this throw passes no actual value, so the
                    // exception carries only the parameter name.
                    throw new ArgumentOutOfRangeException(nameof(value));
            }
        }

        /// <summary>
        /// 国土地理院サイトの表記を短縮した名称を作成する
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ToDownloadPathNameValue(this BasicMapClass value)
        {
            switch (value)
            {
                case BasicMapClass.測量の基準点:
                    return "測量の基準点";
                case BasicMapClass.海岸線:
                    return "海岸線";
                case BasicMapClass.行政区画の境界線及び代表点:
                    return "行政区画の境界線及び代表点";
                case BasicMapClass.道路縁:
                    return "道路縁";
                case BasicMapClass.軌道の中心線:
                    return "軌道の中心線";
                case BasicMapClass.標高点:
                    return "標高点(数値標高モデルを除く)";
                case BasicMapClass.水涯線:
                    return "水涯線";
                case BasicMapClass.建築物の外周線:
                    return "建築物の外周線";
                case BasicMapClass.市町村の町若しくは字の境界線及び代表点:
                    return "市町村の町若しくは字の境界線及び代表点";
                case BasicMapClass.街区の境界線及び代表点:
                    return "街区の境界線及び代表点";
                case BasicMapClass.数値標高モデル5Mレーザ:
                case BasicMapClass.数値標高モデル5M写真:
                    return "数値標高モデル 5mメッシュ";
                case BasicMapClass.数値標高モデル10M:
                    return "数値標高モデル 10mメッシュ";
                default:
                    throw new ArgumentOutOfRangeException(nameof(value));
            }
        }

        /// <summary>
        /// 基盤地図のクラスコードを文字列へ変換する
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ToDownloadNameValue(this BasicMapClass value)
        {
            switch (value)
            {
                case BasicMapClass.測量の基準点:
                    return "測量の基準点";
                case BasicMapClass.海岸線:
                    return "海岸線";
                case BasicMapClass.行政区画の境界線及び代表点:
                    return "行政区画の境界線及び代表点";
                case BasicMapClass.道路縁:
                    return "道路縁";
                case BasicMapClass.軌道の中心線:
                    return "軌道の中心線";
                case BasicMapClass.標高点:
                    return "標高点(数値標高モデルを除く)";
                case BasicMapClass.水涯線:
                    return "水涯線";
                case BasicMapClass.建築物の外周線:
                    return "建築物の外周線";
                case BasicMapClass.市町村の町若しくは字の境界線及び代表点:
                    return "市町村の町若しくは字の境界線及び代表点";
                case BasicMapClass.街区の境界線及び代表点:
                    return "街区の境界線及び代表点";
                case BasicMapClass.数値標高モデル5Mレーザ:
                    return "数値標高モデル 5mメッシュ(レーザ)";
                case BasicMapClass.数値標高モデル5M写真:
                    return "数値標高モデル 5mメッシュ(写真)";
                case BasicMapClass.数値標高モデル10M:
                    return "数値標高モデル 10mメッシュ";
                default:
                    throw new ArgumentOutOfRangeException(nameof(value));
            }
        }

        /// <summary>
        /// 国土地理院のダウンロードコードを地図名称へ変換する。
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ToDownloadNameValue(this string value)
        {
            // A code is resolved through the enum overload, so a code and its member always give
            // the same name. For example, "DEM5B" → 数値標高モデル5M写真 → "数値標高モデル 5mメッシュ(写真)". Unknown
            // codes and null return an empty string instead of throwing.
            switch (value)
            {
                case "01":
                    return BasicMapClass.測量の基準点.ToDownloadNameValue();
                case "02":
                    return BasicMapClass.海岸線.ToDownloadNameValue();
                case "05":
                    return BasicMapClass.行政区画の境界線及び代表点.ToDownloadNameValue();
                case "06":
                    return BasicMapClass.道路縁.ToDownloadNameValue();
                case "08":
                    return BasicMapClass.軌道の中心線.ToDownloadNameValue();
                case "09":
                    return BasicMapClass.標高点.ToDownloadNameValue();
                case "10":
                    return BasicMapClass.水涯線.ToDownloadNameValue();
                case "11":
                    return BasicMapClass.建築物の外周線.ToDownloadNameValue();
                case "12":
                    return BasicMapClass.市町村の町若しくは字の境界線及び代表点.ToDownloadNameValue();
                case "13":
                    return BasicMapClass.街区の境界線及び代表点.ToDownloadNameValue();
                case "DEM5A":
                    return BasicMapClass.数値標高モデル5Mレーザ.ToDownloadNameValue();
                case "DEM5B":
                    return BasicMapClass.数値標高モデル5M写真.ToDownloadNameValue();
                case "DEM10B":
                    return BasicMapClass.数値標高モデル10M.ToDownloadNameValue();
                default:
                    return "";
            }
        }

        /// <summary>
        /// 地図の名称を基盤地図分類コードへ変換する
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static BasicMapClass ToDownloadValue(this string value)
        {
            switch (value)
            {
                case "測量の基準点":
                    return BasicMapClass.測量の基準点;
                case "海岸線":
                    return BasicMapClass.海岸線;
                case "行政区画の境界線及び代表点":
                    return BasicMapClass.行政区画の境界線及び代表点;
                case "道路縁":
                    return BasicMapClass.道路縁;
                case "軌道の中心線":
                    return BasicMapClass.軌道の中心線;
                case "標高点":
                    return BasicMapClass.標高点;
                case "水涯線":
                    return BasicMapClass.水涯線;
                case "建築物の外周線":
                    return BasicMapClass.建築物の外周線;
                case "市町村の町若しくは字の境界線及び代表点":
                    return BasicMapClass.市町村の町若しくは字の境界線及び代表点;
                case "街区の境界線及び代表点":
                    return BasicMapClass.街区の境界線及び代表点;
                case "数値標高5mレーザ":
                    return BasicMapClass.数値標高モデル5Mレーザ;
                case "数値標高5m写真":
                    return BasicMapClass.数値標高モデル5M写真;
                case "数値標高10m":
                    return BasicMapClass.数値標高モデル10M;
                default:
                    // Any unmatched text, an empty string or null ends here, so callers must test
                    // for 未定義 rather than expect an exception.
                    return BasicMapClass.未定義;
            }
        }

        /// <summary>
        /// 地図の名称を基盤地図分類コードへ変換する
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static BasicMapClass ToDownloadClassCode(this string value)
        {
            // This reverses ToStringValue: each of its thirteen codes maps back to the member it
            // came from, e.g. 水涯線 → "10" → 水涯線. Matching is ordinal and case-sensitive, so "1" or
            // "dem5a" return 未定義.
            switch (value)
            {
                case "01":
                    return BasicMapClass.測量の基準点;
                case "02":
                    return BasicMapClass.海岸線;
                case "05":
                    return BasicMapClass.行政区画の境界線及び代表点;
                case "06":
                    return BasicMapClass.道路縁;
                case "08":
                    return BasicMapClass.軌道の中心線;
                case "09":
                    return BasicMapClass.標高点;
                case "10":
                    return BasicMapClass.水涯線;
                case "11":
                    return BasicMapClass.建築物の外周線;
                case "12":
                    return BasicMapClass.市町村の町若しくは字の境界線及び代表点;
                case "13":
                    return BasicMapClass.街区の境界線及び代表点;
                case "DEM5A":
                    return BasicMapClass.数値標高モデル5Mレーザ;
                case "DEM5B":
                    return BasicMapClass.数値標高モデル5M写真;
                case "DEM10B":
                    return BasicMapClass.数値標高モデル10M;
                default:
                    return BasicMapClass.未定義;
            }
        }

        /// <summary>
        /// 地図の名称を基盤地図分類コードへ変換する
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static BasicMapClass ToDownloadClassCodeByXml(this string value)
        {
            // This takes English tag text, not codes or Japanese names. The elevation models use
            // the tags "5L", "5P" and "10B" rather than the DEM codes, so passing "DEM5A" here
            // returns 未定義.
            switch (value)
            {
                case "SurveyingReferencePoint":
                    return BasicMapClass.測量の基準点;
                case "CoastLine":
                    return BasicMapClass.海岸線;
                case "AdministrativeDistrict":
                    return BasicMapClass.行政区画の境界線及び代表点;
                case "Road":
                    return BasicMapClass.道路縁;
                case "Rail":
                    return BasicMapClass.軌道の中心線;
                case "ElevationPoint":
                    return BasicMapClass.標高点;
                case "ShoreLine":
                    return BasicMapClass.水涯線;
                case "Building":
                    return BasicMapClass.建築物の外周線;
                case "Municipalities":
                    return BasicMapClass.市町村の町若しくは字の境界線及び代表点;
                case "CityBlock":
                    return BasicMapClass.街区の境界線及び代表点;
                case "5L":
                    return BasicMapClass.数値標高モデル5Mレーザ;
                case "5P":
                    return BasicMapClass.数値標高モデル5M写真;
                case "10B":
                    return BasicMapClass.数値標高モデル10M;
                default:
                    return BasicMapClass.未定義;
            }
        }

    }
}
