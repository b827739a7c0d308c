/*
 * Base for downloaders. Each instance carries its own cancellation source and cookie container,
 * while the log and progress forms are static and so shared by every downloader. The two private
 * helpers forward a log record or a progress step to those forms, and they do nothing while a form
 * is unset.
 */
namespace BrariLor.Class.DownLoader {
    using BrariLor.SubForm;
    using System.Net;
    using System.Threading;

    /// <summary>
    /// ダウンローダー基底クラス
    /// </summary>
    public class BaseDownloader {

        #region プロパティ

        /// <summary>
        /// キャンセル処理用クラス
        /// </summary>
        public CancellationTokenSource CancelState { get; set; }

        /// <summary>
        /// ログフォームインスタンス
        /// </summary>
        public static LogForm LogFormWindow { get; set; }

        /// <summary>
        /// プログレスバーフォーム
        /// </summary>
        public static ProgressForm ProgressFromWindow { get; set; }

        #endregion

        #region フィールド変数
        /// <summary>
        /// One container per instance, so cookies received by one downloader are not seen by
        /// another.
        /// </summary>
        private CookieContainer _cookie = new CookieContainer();

        #endregion

        #region メソッド

        #region ログ出力・メッセージ出力

        /// <summary>
        /// ログファイルへの書き込みイベントハンドラー
        /// </summary>
        /// <param name="rec">ログレコード</param>
        private static void AddLogText(MessageRecord rec) {
            // With no log form attached the record is dropped, not queued.
            if (LogFormWindow == null) {
                return;
            }
            LogFormWindow.AddLogText(rec);
        }

        /// <summary>
        /// プログレスバーの進捗を加算する際のイベントハンドラー
        /// </summary>
        private static void AddCount() {
            if (ProgressFromWindow == null) {
                return;
            }

            ProgressFromWindow.AddCount();
        }

        #endregion

        #endregion
    }
}
