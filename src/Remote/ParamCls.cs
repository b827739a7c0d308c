namespace BrariLor.Class.Remote {
	using BrariLor.Class.Define;
	using System.Collections.Generic;

	/// <summary>
	/// ホストアプリケーション識別子
	/// </summary>
	public class HostAppCls {
		/// <summary>
		/// Defaults to an empty string so callers can compare Name without a null check.
		/// </summary>
		public HostAppCls() {
			this.Name = "";
		}
		public string Name { get; set; }
	}

	/// <summary>
	/// ダウンロード対象情報
	/// </summary>
	public class TargetCls {
		/// <summary>
		/// Both map containers exist from construction, so their record lists can be added to
		/// straight away.
		/// </summary>
		public TargetCls() {
			this.BasicMap = new BasicMapCls();
			this.NumericalMap = new NumericalMapCls();
		}

		/// <summary>
		/// 基盤地図
		/// </summary>
		public BasicMapCls BasicMap { get; set; }

		/// <summary>
		/// 数値地図
		/// </summary>
		public NumericalMapCls NumericalMap { get; set; }
	}

	/// <summary>
	/// 基盤地図レコード
	/// </summary>
	public class BasicMapCls {
		/// <summary>
		/// MapType is fixed to BasicMap here and is never changed while the XML is decoded.
		/// </summary>
		public BasicMapCls() {
			this.MapType = MapClass.BasicMap;
			this.MapRecord = new List<BasicMapRecord>();
		}

		/// <summary>
		///  地図種類(基盤地図)
		/// </summary>
		public MapClass MapType { get; set; }

		/// <summary>
		///  基盤地図レコード
		/// </summary>
		public List<BasicMapRecord> MapRecord { get; set; }
	}

	/// <summary>
	/// 数値地図レコード
	/// </summary>
	public class NumericalMapCls {
		public NumericalMapCls () {
			this.MapType = MapClass.NumericalMap;
			this.MapRecord = new List<NumericalMapRecord>();
		}
		/// <summary>
		///  地図種類（数値地図）
		/// </summary>
		public MapClass MapType { get; set; }
		/// <summary>
		///  数値地図リスト
		/// </summary>
		public List<NumericalMapRecord> MapRecord { get; set; }
	}

	/// <summary>
	/// 地図レコード
	/// </summary>
	[System.Serializable]
	public class MapRecord {
		/// <summary>
		/// A new record defaults to enabled but not downloaded; decoding overwrites both flags from
		/// the XML.
		/// </summary>
		public MapRecord() {
			this.IsDownload = false;
			this.IsEnabled = true;
		}
		/// <summary>
		///  ダウンロードフラグ
		/// </summary>
		public bool IsDownload { get; set; }
		/// <summary>
		///  有効フラグ
		/// </summary>
		public bool IsEnabled { get; set; }
	}
	/// <summary>
	/// 基盤地図レコード
	/// </summary>
	public class BasicMapRecord : MapRecord {
		/// <summary>
		/// The class code stays 未定義 until decoding assigns one from DemType or the element name.
		/// </summary>
		public BasicMapRecord() {
			this.BasicMapClassCode = BasicMapClass.未定義;
		}
		/// <summary>
		/// 基盤地図分類
		/// </summary>
		public BasicMapClass BasicMapClassCode { get; set; }
	}
	/// <summary>
	/// 数値地図レコード
	/// </summary>
	public class NumericalMapRecord : MapRecord {
		public NumericalMapRecord() {
			this.NumericalMapClassCode = NumericalMapClass.未定義;
		}
		/// <summary>
		/// 数値地図分類
		/// </summary>
		public NumericalMapClass NumericalMapClassCode { get; set; }
	}
}
