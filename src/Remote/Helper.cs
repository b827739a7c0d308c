namespace BrariLor.Class.Remote {
	/// <summary>
	/// 処理結果の補助
	/// </summary>
	public static class Helper {
		/// <summary>
		/// アプリケーションごとの出力可否。No host rule is known, so a file is written when its
		/// Path names an existing file.
		/// </summary>
		public static bool ToValidate(BasicMapFileRecordCls file, string appName) {
			return System.IO.File.Exists(file.Path);
		}
	}

	/// <summary>
	/// 処理対象範囲の矩形
	/// </summary>
	public class RectangleCls {
	}

	/// <summary>
	/// 座標
	/// </summary>
	public class PointD {
	}
}
