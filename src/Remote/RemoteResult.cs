/*
 * Collects the outcome of a run and serialises it as the Result XML text. Init gives every
 * collection and string a non-null empty value, so callers fill in only what they produced and
 * Encode can walk each list without null checks. Save encodes using AppName and writes the text
 * with the caller's encoding. Both Encode and Save catch every exception, leaving an empty string
 * instead of throwing.
 */
namespace BrariLor.Class.Remote {
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using System.Xml.Linq;

	/// <summary>
	/// 処理結果
	/// </summary>
	public class RemoteResult : RemoteBase {
		public static readonly string ResultFileName = "Result.xml";
		public RemoteResult() {
			Init();
		}

		/// <summary>
		/// 処理結果初期化
		/// </summary>
		private void Init(){
			// Starts as failure, so a caller must set IsSuccess to report status 0.
			this.IsSuccess = false;
			this.Rectangle = new RectangleCls();
			this.SelectedArea = new List<PointD>();
			this.BasicMapFile = new MapFileCls();
			this.DemFile = new DemFileCls();
			this.NumedicalMapFile = new NumedicalMapFileCls();
			this.TextureFileName = "";
			this.AppName = "";
			this.DownLoadRootPath = "";
			this.LocationFile = "";
		}

		/// <summary>
		/// 正常終了
		/// </summary>
		public bool IsSuccess { get; set; }

		/// <summary>
		/// 処理対象範囲の矩形
		/// </summary>
		public RectangleCls Rectangle { get; set; }

		/// <summary>
		/// 指定範囲
		/// </summary>
		public List<PointD> SelectedArea { get; set; }
		
		/// <summary>
		/// 基盤地図ファイル情報
		/// </summary>
		public MapFileCls BasicMapFile { get; set; }

		/// <summary>
		/// DEMファイル情報
		/// </summary>
		public DemFileCls DemFile { get; set; }

		/// <summary>
		/// 数値地図ファイル情報
		/// </summary>
		public NumedicalMapFileCls NumedicalMapFile { get; set; }

		/// <summary>
		///  テクスチャファイルパス
		/// </summary>
		public string TextureFileName { get; set; }

		/// <summary>
		///  アプリケーション識別子
		/// </summary>
		public string AppName { get; set; }

		/// <summary>
		///  ダウンロード先ディレクトリ
		/// </summary>
		public string DownLoadRootPath { get; set; }

		/// <summary>
		///  尤度出力ファイル
		/// </summary>
		public string LocationFile { get; set; }

		/// <summary>
		/// リザルトファイルの文字列生成
		/// </summary>
		public override string Encode(string appName) {
			string ret;
			try {
				// ドキュメント定義
				XDocument doc = new XDocument(
					new XDeclaration("1.0", "shift_jis", "yes"),
						new XElement("Result", "")
				);
				// Result要素設定
				var root = doc.Elements("Result").Select(p => p).First();

				//-----------------------------
				// 正常終了フラグ
				//-----------------------------
				root.Add(new XElement("Status", this.IsSuccess ? 0 : 1));		// 1が異常終了

				//-----------------------------
				// テクスチャ
				//-----------------------------
				if (!string.IsNullOrWhiteSpace(this.TextureFileName)) {
					// The Texture element is emitted only for a non-blank path, so readers must
					// treat it as optional.
					var elemTexture = new XElement("Texture", "");
					elemTexture.Add(new XElement("Path", this.TextureFileName));

					root.Add(elemTexture);
				}

				//-----------------------------
				// 座標ファイル
				//-----------------------------
				var elemSelArea = new XElement("SelectedArea", "");
				// SelectedArea is always present, but its Path child appears only when
				// LocationFile exists on disk at encode time; an empty LocationFile fails this
				// check.
				if (System.IO.File.Exists(this.LocationFile)) {
					var elem = new XElement("Path", "") {
						Value = this.LocationFile
					};

					elemSelArea.Add(elem);
				}

				root.Add(elemSelArea);

				//-----------------------------
				// 2次メッシュ情報（基盤地図情報）
				//-----------------------------

				// 件数
				var count = 0;
				var elemMap = new XElement("MapFile", "");
				// Only files that Helper.ToValidate accepts for appName are written. For example,
				// 5 files of which 3 pass give count="3". IsBuilding is written as 1 or 0.
				foreach (var file in this.BasicMapFile.Files) {
					// アプリケーション名でフィルター
					if (Helper.ToValidate(file, appName)) {
						count += 1;
						var elem = new XElement("File", "");
						elem.Add(new XElement("Class", file.Class));
						elem.Add(new XElement("IsBuilding", file.IsBuilding ? 1 : 0));
						elem.Add(new XElement("Path", file.Path));

						elemMap.Add(elem);
					}
				}
				// count is the number of File elements actually written, not Files.Count, because
				// of the filter above.
				elemMap.SetAttributeValue("count", count);

				root.Add(elemMap);

				//-----------------------------
				// 1次メッシュ(DEM70) 5m-dem の対応する値
				//-----------------------------
				var elemDem = new XElement("DemFile", "");
				foreach (var file in this.DemFile.Files) {
					var elem = new XElement("File", "");
					elem.Add(new XElement("Class", file.Class));
					elem.Add(new XElement("Path", file.Path));

					elemDem.Add(elem);
				}
				// Unlike MapFile, no filter applies here, so the list length equals the number of
				// File elements.
				elemDem.SetAttributeValue("count", this.DemFile.Files.Count);

				root.Add(elemDem);

				//-----------------------------
				// 数値地図メッシュ
				//-----------------------------
				var elemNmp = new XElement("NumMapFile", "");
				foreach (var file in this.NumedicalMapFile.Files) {
					var elem = new XElement("File", "");
					elem.Add(new XElement("Class", file.Class));
					elem.Add(new XElement("Path", file.Path));

					elemNmp.Add(elem);

				}
				elemNmp.SetAttributeValue("count", this.NumedicalMapFile.Files.Count);

				root.Add(elemNmp);

				//-----------------------------
				//	ドキュメント
				//-----------------------------
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				// XDocument.ToString leaves out the declaration, so it is appended by hand ahead
				// of the element tree.
				sb.Append(doc.Declaration);
				sb.Append(System.Environment.NewLine);
				sb.Append(doc);

				ret = sb.ToString();

			} catch (System.Exception) {

				// An empty string marks a failed encode.
				ret = "";
			}

			return ret;
		}

		/// <summary>
		///  リザルトファイルの作成
		/// </summary>
		/// <param name="filePath">リザルトファイルパス</param>
		public override void Save(string filePath, Encoding enc) {
			// The text is built before the try block; if Encode failed, the empty string is still
			// written to filePath.
			_xmlText = Encode(this.AppName);

			try {
				// リザルトファイル書き込み
				System.IO.File.WriteAllText(filePath, _xmlText, enc);

			} catch (System.Exception) {

				// A write failure is swallowed, so the caller sees no exception, and _xmlText is
				// cleared.
				_xmlText = "";
			}
		}

	}
}
