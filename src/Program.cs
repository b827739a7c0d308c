/*
 * Starts the program. It reads the parameter file named by the first argument and opens the main
 * window only when that file decodes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BrariLor.Class.Remote;

namespace BrariLor
{
    static class Program
    {
        /// <summary>
        /// args[0] はホストアプリケーションが書いたパラメータファイル。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The parameter stays null when no argument is given or the file does not exist.
            // Together with a decoding failure, this ends the program after an error message.
            var param = args.Length > 0 && File.Exists(args[0]) ? new RemoteParam(File.ReadAllText(args[0])) : null;
            if (param == null || param.IsDecodeFail)
            {
                MessageBox.Show("パラメータファイルを読み込めませんでした。", "BrariLor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Application.Run(new MainForm(param));
        }
    }
}
