namespace BrariLor.Class.Remote {
	using System.Text;

	/// <summary>
	/// ホストアプリケーションとの受け渡しファイルの基底クラス
	/// </summary>
	public class RemoteBase {
		/// <summary>
		/// 受け渡しするXML文字列
		/// </summary>
		protected string _xmlText = "";

		/// <summary>
		/// 解析失敗
		/// </summary>
		public bool IsDecodeFail { get; set; }

		/// <summary>
		/// XML文字列の解析
		/// </summary>
		public virtual void Decode(string xmlText) {
			_xmlText = xmlText;
		}

		/// <summary>
		/// XML文字列の生成
		/// </summary>
		public virtual string Encode(string appName) {
			return _xmlText;
		}

		/// <summary>
		/// ファイルの保存
		/// </summary>
		public virtual void Save(string filePath, Encoding enc) {
			System.IO.File.WriteAllText(filePath, _xmlText, enc);
		}
	}
}
