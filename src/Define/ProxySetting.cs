using System;
using System.Configuration;

namespace BrariLor.Class.Define
{
    /// <summary>
    /// プロキシ設定(App.config の appSettings)
    /// </summary>
    public static class ProxySetting
    {
        /// <summary>プロキシを使用する("1")</summary>
        public static bool HasUseProxy => ConfigurationManager.AppSettings["ProxyUse"] == "1";

        /// <summary>設定方法</summary>
        public static ProxyEnum SettingType => (ProxyEnum)Enum.Parse(typeof(ProxyEnum), ConfigurationManager.AppSettings["ProxySettingType"]);

        /// <summary>ホスト</summary>
        public static string Host => ConfigurationManager.AppSettings["ProxyHost"];

        /// <summary>ポート</summary>
        public static int Port => int.Parse(ConfigurationManager.AppSettings["ProxyPort"]);

        /// <summary>ユーザー名</summary>
        public static string UserName => ConfigurationManager.AppSettings["ProxyUserName"];

        /// <summary>パスワード(暗号化済み)</summary>
        public static string Password => ConfigurationManager.AppSettings["ProxyPassword"];

        /// <summary>ユーザー認証を行う("1")</summary>
        public static bool HasUserAuth => ConfigurationManager.AppSettings["ProxyUserAuth"] == "1";
    }
}
