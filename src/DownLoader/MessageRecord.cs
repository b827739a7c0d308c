using BrariLor.Class.Define;

namespace BrariLor.Class.DownLoader
{
    /// <summary>
    /// ログウィンドウへ出力する1行分の情報
    /// </summary>
    public class MessageRecord
    {
        /// <summary>
        /// A new record has empty texts and no size (-1).
        /// </summary>
        public MessageRecord()
        {
            MeshCode   = "";
            ItemName   = "";
            FileSize   = -1;
            ResultText = "";
        }

        /// <summary>
        /// メッシュコード
        /// </summary>
        public string MeshCode { get; set; }

        /// <summary>
        /// 地図の分類
        /// </summary>
        public MessageClass ItemClass { get; set; }

        /// <summary>
        /// 項目名
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// ファイルサイズ(-1はサイズなし)
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        /// 処理状態
        /// </summary>
        public JobStateClass JobState { get; set; }

        /// <summary>
        /// 結果
        /// </summary>
        public string ResultText { get; set; }
    }
}
