/*
 * Shows the run's log as tab-separated lines in a read-only, non-wrapping text box that fills the
 * window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BrariLor.Class.DownLoader;

namespace BrariLor.SubForm
{
    /// <summary>
    /// ログウィンドウ
    /// </summary>
    public class LogForm : Form
    {
        private readonly TextBox _logText = new TextBox
        {
            Multiline  = true,
            ReadOnly   = true,
            WordWrap   = false,
            ScrollBars = ScrollBars.Both,
            Dock       = DockStyle.Fill
        };

        public LogForm()
        {
            Text          = "ログ";
            Size          = new Size(640, 420);
            // Without a control box the window cannot be closed by the user, so it stays available
            // for the whole session.
            ControlBox    = false;
            StartPosition = FormStartPosition.Manual;
            Controls.Add(_logText);
        }

        /// <summary>
        /// ログを1行追加する。サイズは FileSize が0以上のときだけ出力する。
        /// </summary>
        /// <param name="rec">ログレコード</param>
        public void AddLogText(MessageRecord rec)
        {
            // A negative size leaves its column empty. The tab count stays the same, so JobState
            // and ResultText always end each line, for example "Fail\tサーバへ接続できません。".
            var size = rec.FileSize >= 0 ? rec.FileSize.ToString() : "";
            _logText.AppendText(string.Join("\t", rec.MeshCode, rec.ItemClass, rec.ItemName, size, rec.JobState, rec.ResultText) + Environment.NewLine);
        }
    }
}
