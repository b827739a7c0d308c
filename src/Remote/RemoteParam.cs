/*
 * Parses the XML parameter text into the host application name, the per-map download and enabled
 * flags, and the download path. The constructor calls Init first, so HostApp and TargetTbl exist
 * before Decode writes into them. It then records success or failure in IsDecodeFail instead of
 * letting a parse error escape.
 */
namespace BrariLor.Class.Remote {
	using BrariLor.Class.Define;
	using System.Xml.Linq;
	using System.Xml.XPath;

	/// <summary>
	/// 入力パラメータ処理クラス
	/// </summary>
	public class RemoteParam : RemoteBase {
		public RemoteParam(string xmlText) {
			Init();

			try {
				_xmlText = xmlText;

				Decode(_xmlText);

				IsDecodeFail = false;
			} catch (System.Exception) {
				// Any exception from Decode lands here, whether from a malformed document or a
				// missing attribute; records added before the failure stay in TargetTbl.
				_xmlText = "";
				IsDecodeFail = true;
			}
		}

		/// <summary>
		/// ホストアプリケーション識別子
		/// </summary>
		public HostAppCls HostApp { get; set; }

		/// <summary>
		/// ダウンロード対象情報
		/// </summary>
		public TargetCls TargetTbl { get; set; }

		/// <summary>
		/// ダウンロード先パス
		/// </summary>
		public string DownLoadPath { get; set; }

		/// <summary>
		/// 初期化
		/// </summary>
		private void Init() {
			HostApp = new HostAppCls();
			TargetTbl = new TargetCls();
		}

		/// <summary>
		/// パラメータファイル取得
		/// </summary>
		/// <param name="xmlText">XMLパラメータ</param>
		public override void Decode(string xmlText) {
			XDocument doc = XDocument.Parse(xmlText);

			// ホストアプリケーション識別子
			var app = doc.XPathSelectElement("//HostApp");
			if (app != null) {
				var n = app.Attribute("Name");
				if (n != null) {
					this.HostApp.Name = n.Value;
				}
			}

			// ダウンロード対象情報
			TargetTbl.BasicMap = new BasicMapCls();
			// Each child of BasicMapInfo becomes one record, and the child's element name is the
			// lookup key when no DemType is given.
			var basic = doc.XPathSelectElement("//TargetClass//BasicMapInfo");
			if (basic != null) {
				foreach (var elem in basic.Elements()) {
					// 名称とダウンロードフラグ取得
					var name = elem.Name.ToString();
					// Download and Enabled must be present on every child, because without either
					// one Value is read from null and Decode throws. Only the text "1" counts as
					// true.
					var dlFlag = elem.Attribute("Download").Value == "1";
					var enFlag = elem.Attribute("Enabled").Value == "1";

					var rec = new BasicMapRecord {
						IsDownload = dlFlag,
						IsEnabled = enFlag
					};

					// DEMタイプ（地物であれば考慮しない）
					var demType = "";
					var dAttr = elem.Attribute("DemType");
					if (dAttr != null) {
						demType = dAttr.Value;
					}

					// A DemType of 5L, 5P or 10 picks a fixed DEM code and forces both flags on,
					// overriding the XML. An absent or other DemType looks the code up from the
					// element name.
					switch (demType) {
					case "5L":
						rec.IsDownload = true;		// ！個別ダウンロードのためここに飛んでくることは無いがダウンロードはOnにしておく
						rec.IsEnabled = true;		// ！個別ダウンロードのためここに飛んでくることは無いがEnableはOnにしておく
						rec.BasicMapClassCode = InflowConditionClassification.ToDownloadClassCode("DEM5A");
						break;
					case "5P" :
						rec.IsDownload = true;		// 個別ダウンロードのためここに飛んでくることは無いがダウンロードはOnにしておく
						rec.IsEnabled = true;		// ！個別ダウンロードのためここに飛んでくることは無いがEnableはOnにしておく
						rec.BasicMapClassCode = InflowConditionClassification.ToDownloadClassCode("DEM5B");
						break;
					case "10":
						rec.IsDownload = true;		// 個別ダウンロードのためここに飛んでくることは無いがダウンロードはOnにしておく
						rec.IsEnabled = true;		// ！個別ダウンロードのためここに飛んでくることは無いがEnableはOnにしておく
						rec.BasicMapClassCode = InflowConditionClassification.ToDownloadClassCode("DEM10B");
						break;
					default:
						rec.BasicMapClassCode = InflowConditionClassification.ToDownloadClassCodeByXml(name);
						break;
					}
					this.TargetTbl.BasicMap.MapRecord.Add(rec);
				}
			}

			this.TargetTbl.NumericalMap = new NumericalMapCls();
			// Only the single LandSubdivisionMesh element is read, so the numerical map list holds
			// at most one record.
			var num = doc.XPathSelectElement("//TargetClass//NumericalMap//LandSubdivisionMesh");
			if (num != null) {
				// ダウンロードフラグ
				var dlFlag = num.Attribute("Download").Value == "1";
				var enFlag = num.Attribute("Enabled").Value == "1";

				var rec = new NumericalMapRecord {
					NumericalMapClassCode = NumericalMapClass.土地利用細分メッシュ,
					IsDownload = dlFlag,
					IsEnabled = enFlag
				};
				this.TargetTbl.NumericalMap.MapRecord.Add(rec);
			}

			// ダウンロードパス
			var path = doc.XPathSelectElement("//DownLoadPath");
			// Cleared first, so a document without DownLoadPath leaves an empty string rather than
			// an earlier value.
			this.DownLoadPath = "";
			if (path != null) {
				DownLoadPath = path.Value;
			}
		}

	}
}
