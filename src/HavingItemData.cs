/*
 * Keeps one shared record of owned-item data and stores it as JSON in a file under
 * Application.persistentDataPath. Instance builds the object on first use from GetJson, which
 * returns the static _jsonText cache if it has text, otherwise the save file, otherwise the JSON
 * of a new default object. Save writes the live object to the cache and the file, while Reload and
 * Delete refill the live object from the cache. JsonUtility cannot write a Dictionary, so the
 * serialization callbacks carry SampleDict through the string field _sampleDictJson.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

using System.IO;
using System.Runtime.Serialization.Json;
using System;
[Serializable]
public class HavingItemData : ISerializationCallbackReceiver
{
	/// <summary>
	/// Fifty counters, all starting at zero; a loaded save replaces these arrays with the ones
	/// stored in it.
	/// </summary>
	public int[] ItemCount = Enumerable.Repeat(0, 50).ToArray();
	public bool[] haveWeapon = new bool[100];
	public bool[] haveAccessary = new bool[5];

	[SerializeField]
	private string _sampleDictJson = string.Empty;
	public Dictionary<string, int> SampleDict = new Dictionary<string, int> { { "Key1", 50 },{ "Key2", 150 }, { "Key3", 550 } };

	private static HavingItemData _instance;
	public static HavingItemData Instance
	{
		get
		{
			if (_instance == null)
			{
				Load();
			}
			return _instance;
		}
	}
	/// <summary>
	/// シリアライズ前処理
	/// </summary>
	public void OnBeforeSerialize()
	{
		// Runs just before JsonUtility writes this object: the dictionary becomes
		// DataContractJsonSerializer JSON, then Base64, so it fits in one plain string field.
		_sampleDictJson = Serialize<Dictionary<string, int>>(SampleDict);
	}

	/// <summary>
	/// デシリアライズ後処理
	/// </summary>
	public void OnAfterDeserialize()
	{
		if (!string.IsNullOrEmpty(_sampleDictJson))
		{
			// If the decoded text is not a valid dictionary, SampleDict becomes null, because
			// Deserialize returns default on SerializationException.
			SampleDict = Deserialize<Dictionary<string, int>>(_sampleDictJson);
		}
	}

	/// <summary>
	/// シリアライズ
	/// </summary>
	/// <typeparam name="T">シリアライズ対象の型</typeparam>
	/// <param name="obj">シリアライズ対象インスタンス</param>
	/// <returns></returns>
	static string Serialize<T>(T obj)
	{
		var f = new DataContractJsonSerializer(typeof(T));
		var ms = new MemoryStream();
		f.WriteObject(ms, obj);
		return System.Convert.ToBase64String(ms.ToArray());
	}

	/// <summary>
	/// デシリアライズ
	/// </summary>
	/// <typeparam name="T">デシリアライズ対象の型</typeparam>
	/// <param name="str">デシリアライズ対象文字列</param>
	/// <returns></returns>
	static T Deserialize<T>(string str)
	{
		var f = new DataContractJsonSerializer(typeof(T));
		var ms = new MemoryStream(System.Convert.FromBase64String(str));
		try
		{
			return (T)f.ReadObject(ms);
		}
		catch (System.Runtime.Serialization.SerializationException)
		{
			return default(T);
		}
	}
	public void Reload()
	{
		// Uses the cache whenever it has text, so after Save this restores the last saved state
		// without reading the file again.
		JsonUtility.FromJsonOverwrite(GetJson(), this);
	}
	/// <summary>
	/// データロード
	/// </summary>
	private static void Load()
	{
		_instance = JsonUtility.FromJson<HavingItemData>(GetJson());
		
	}

	/// <summary>
	/// The file is read only while the cache is empty; after that the cache answers every call
	/// until Save or Delete replaces it.
	/// </summary>
	static string GetJson()
	{
		// staticのprivateなフィールドにあらかじめ格納されたJSON文字列からロードを割愛
		if (!string.IsNullOrEmpty(_jsonText))
		{
			return _jsonText;
		}

		var path = GetSaveFilePath();
		if (System.IO.File.Exists(path))
		{
			// ファイルが存在した場合はファイルから読み込み
			_jsonText = System.IO.File.ReadAllText(path);
		}
		else
		{
			// ファイルが存在しない場合は新しく作る
			_jsonText = JsonUtility.ToJson(new HavingItemData());
		}
		return _jsonText;
	}

	[SerializeField]
	private static string _jsonText = string.Empty;

	/// <summary>
	/// セーブ
	/// </summary>
	public void Save()
	{
		// データをJSONに変換
		_jsonText = JsonUtility.ToJson(this);
		// JSONを保存
		System.IO.File.WriteAllText(GetSaveFilePath(), _jsonText);
	}
	//データ削除
	public void Delete()
	{
		// Only the cache and this instance are reset; the file on disk keeps its old contents
		// until Save runs again.
		_jsonText = JsonUtility.ToJson(new HavingItemData());
		//リロード
		Reload();
	}
	/// <summary>
	/// 保存先のJSONパスを取得
	/// </summary>
	/// <returns>保存先のJSONパス</returns>
	private static string GetSaveFilePath()
	{
		// ファイル名	* 任意で設定
		string FILE_NAME = "HavingItemData";

		var filePath = Application.persistentDataPath + "/" + FILE_NAME;
	
		return filePath;
	}
}
