/*
 * Describes one downloadable file by category, key, extension, CRC and size, and resolves its
 * download URL, its local save path under GameDefine.DataPath and its bundled copy under the
 * streaming assets path. Write stores downloaded bytes and then records the CRC in
 * SaveData2.SaveCrc. IsNewCrc compares that stored CRC with the CRC given at construction to
 * decide whether a download is needed. Readers and bundle loaders try the local saved file first
 * and fall back to the streaming copy.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

/// <summary>
/// DLファイル情報
/// </summary>
public class MasterDownloadModel : BaseModel
{
	private string _category;
	private string _key;
	private string _ext;
	private string _crc;
	private ulong _size;

	private bool? _existsFilePath;
	private bool? _existsStreamingFilePath;

	public MasterDownloadModel ()
	{
	}

	public MasterDownloadModel (string category, string key, string ext, string crc, string size)
	{
		_category = category;
		_key      = key;
		_ext      = ext;
		_crc      = crc;
		// size must be decimal text; ulong.Parse throws on null, non-numeric or negative text, so
		// a bad entry fails construction.
		_size     = ulong.Parse (size);
	}


	//======================================================================
	// プロパティ
	//======================================================================

	string crc {
		get {
			return _crc;
		}
	}

	public string key {
		get {
			return _key;
		}
	}

	string ext {
		get {
			return _ext;
		}
	}

	public ulong size {
		get {
			return _size;
		}
	}

	public string category {
		get {
			return _category;
		}
	}

	/// <summary>
	/// ダウンロード用URL
	/// </summary>
	public string Url {
		get {
			// The d query holds the current time to the second, so URLs built in different seconds
			// differ even for the same file.
			return GameDefine.AssetBundleUrl + GameDefine.mode + "/" + category + "/" + key + "." + ext + "?d=" + DateTime.Now.ToString("yyyyMMddHHmmss");
		}
	}

	/// <summary>
	/// DLしたファイルを保存する際のFILE名
	/// </summary>
	public string FileName {
		get {
			// Category and key are joined with no separator, then passed through
			// CustomString.EncryptString and URL-escaped so the result can serve as a file name.
			string wName = category + key;
			return WWW.EscapeURL(CustomString.EncryptString(wName));
		}
	}

	public string FilePath {
		get {
			var dataPath = GameDefine.DataPath;
			return dataPath + "/" + FileName;
		}
	}

	public string CrcSaveKey {
		get {
			// Stored CRCs are keyed by the same unseparated category and key pair that FileName
			// uses.
			return "CRC_" + category + key;
		}
	}

	public string StreamingFilePath {
		get {
			return GameCore.instance.StreamingAssetPath + "/" + GameDefine.mode + "/" + category + "/" + key + "." + ext;
		}
	}

	//======================================================================
	// メソッド
	//======================================================================

	/// <summary>
	/// DLしたファイルを保存する
	/// </summary>
	/// <param name="bytes">Fileデータ</param>
	/// <returns>true:成功 false:失敗</returns>
	public bool Write (byte[] bytes)
	{
		var dataPath = GameDefine.DataPath;
		if (!UniSaveIO.DirectoryExists (dataPath)) {
			Directory.CreateDirectory (dataPath);
		}

		try {
			File.WriteAllBytes (FilePath, bytes);
			_existsFilePath = true;
			// The CRC is recorded only after the bytes are written, so a failed write leaves the
			// previous stored CRC in place and returns false.
			SetSaveFileCRC ();
		} catch (Exception) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// ファイルのCRC情報を保存する
	/// </summary>
	public void SetSaveFileCRC ()
	{
		SaveData2.SaveCrc.SetString (CrcSaveKey, _crc);
		SaveData2.SaveCrc.Save ();
	}

	/// <summary>
	/// ファイルデータをテキストで読みこむ
	/// </summary>
	public string ReadToText ()
	{
		if (ExistsFilePath) {
			return File.ReadAllText (FilePath, Encoding.UTF8);
		}
		if (ExistsStreamingFilePath) {
			return File.ReadAllText (StreamingFilePath, Encoding.UTF8);
		}

		return string.Empty;
	}

	/// <summary>
	/// 新規CRCかどうかを判定
	/// DLデータ側に無ければ強制DL
	/// </summary>
	public bool IsNewCrc ()
	{
		// Existence is checked on disk here rather than through the cached flags. With neither
		// copy present, a download is forced regardless of any stored CRC.
		if (!File.Exists (FilePath) && !File.Exists (StreamingFilePath)) {
			return true;
		}

		return _crc != GetCrc ();
	}

	/// <summary>
	/// 保存済みのCRCを取得する
	/// </summary>
	public string GetCrc ()
	{
		return SaveData2.SaveCrc.GetString (CrcSaveKey, string.Empty);
	}

	/// <summary>
	/// ファイルが存在するか
	/// </summary>
	/// <returns><c>true</c> if this instance exists file ; otherwise, <c>false</c>.</returns>
	public bool ExistsFile {
		get {
			if (ExistsFilePath) {
				return true;
			}
			return ExistsStreamingFilePath;
		}
	}

	bool ExistsFilePath {
		get {
			// The result is cached for the life of this instance; Write updates it after saving.
			if (_existsFilePath == null) {
				_existsFilePath = File.Exists (FilePath);
			}
			return _existsFilePath.Value;
		}
	}

	bool ExistsStreamingFilePath {
		get {
			// Cached like ExistsFilePath, but nothing resets it, so it keeps the result of the
			// first check for this instance.
			if (_existsStreamingFilePath == null) {
				_existsStreamingFilePath = File.Exists (StreamingFilePath);
			}
			return _existsStreamingFilePath.Value;
		}
	}

	/// <summary>
	/// AssetBundleの読み込み
	/// </summary>
	public AssetBundle LoadAssetBundle ()
	{
		AssetBundle assetBundle = null;
		if (ExistsFilePath) {
			assetBundle = AssetBundle.LoadFromFile (FilePath);
		}
		// Falls back to the streaming copy both when no local file exists and when loading the
		// local file returns null.
		if (assetBundle == null) {
			assetBundle = AssetBundle.LoadFromFile (StreamingFilePath);
		}
		return assetBundle;
	}

	/// <summary>
	/// AssetBundleの非同期読み込み
	/// </summary>
	public AssetBundleCreateRequest LoadAssetBundleAsync ()
	{
		// Unlike LoadAssetBundle, the fallback depends only on the cached existence flag, so a
		// local file that fails to load is not retried from the streaming path.
		if (ExistsFilePath) {
			return AssetBundle.LoadFromFileAsync (FilePath);
		}
		return LoadStreamingAssetBundleAsync ();
	}

	/// <summary>
	/// AssetBundleの非同期読み込み
	/// </summary>
	public AssetBundleCreateRequest LoadStreamingAssetBundleAsync ()
	{
		return AssetBundle.LoadFromFileAsync (StreamingFilePath);
	}
}
