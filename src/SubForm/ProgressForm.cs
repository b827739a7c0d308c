/*
 * Shows progress for a download phase and lets the user cancel it. A caller resets the form, sets
 * the maximum, title and text, shows it and centers it on the parent. The workers then advance it
 * one step per file. Cancel signals the shared static token sources of both workers rather than
 * anything owned by this form.
 */
using System.Drawing;
using System.Windows.Forms;
using BrariLor.Class.Analyzer;
using BrariLor.Class.DownLoader;

namespace BrariLor.SubForm
{
    /// <summary>
    /// 進捗ウィンドウ
    /// </summary>
    public class ProgressForm : Form
    {
        private readonly ProgressBar _progressBar = new ProgressBar { Dock = DockStyle.Top };
        private readonly Label _progressText = new Label { Dock = DockStyle.Top, TextAlign = ContentAlignment.MiddleCenter };
        private readonly Button _cancelButton = new Button { Text = "キャンセル", Dock = DockStyle.Bottom };

        public ProgressForm()
        {
            Size            = new Size(360, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox      = false;
            ShowInTaskbar   = false;
            StartPosition   = FormStartPosition.Manual;
            // A user cancel stops the list request and the download in progress.
            _cancelButton.Click += (s, e) =>
            {
                // Either source may not exist yet, so both are reached through null-conditional
                // calls. MainForm creates the analyzer's source before each run.
                BasicMapAnalyzer.CancelState?.Cancel();
                NumericalMapDownloader.CancelState?.Cancel();
            };
            Controls.AddRange(new Control[] { _progressText, _progressBar, _cancelButton });
        }

        public void InitProgress()
        {
            // Resetting to zero keeps the value within range before a smaller maximum is set.
            _progressBar.Value = 0;
            _progressText.Text = "";
        }

        public void SetProgressMaxValue(int value)
        {
            // ProgressBar rejects a Value above Maximum, so AddCount must not be called more times
            // than this value.
            _progressBar.Maximum = value;
        }

        public void SetProgressValue(int value)
        {
            _progressBar.Value = value;
        }

        public void SetTitleText(string text)
        {
            Text = text;
        }

        public void SetProgressText(string text)
        {
            _progressText.Text = text;
        }

        /// <summary>
        /// 進捗を1件進める。
        /// </summary>
        public void AddCount()
        {
            _progressBar.Value += 1;
            // After the third of ten steps the text reads "3/10".
            _progressText.Text = $"{_progressBar.Value}/{_progressBar.Maximum}";
        }

        /// <summary>
        /// 親ウィンドウの中央へ移動する。
        /// </summary>
        public void SetParentCenterPos(in Form parent)
        {
            // For a parent at left 100 and width 784 and this width of 360, the left edge becomes
            // 100 + (784 - 360) / 2 = 312. The vertical position is computed the same way.
            Location = new Point(parent.Left + (parent.Width - Width) / 2, parent.Top + (parent.Height - Height) / 2);
        }
    }
}
