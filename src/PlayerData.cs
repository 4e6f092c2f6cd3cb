/*
 * Holds the single player progress record (stats, level, accessory values, cleared stages, reward
 * and announcement flags) and stores it as JSON in a file under Application.persistentDataPath.
 * The first read of Instance calls Load, which parses whatever GetJson returns: the static
 * _jsonText cache, else the save file, else the JSON of a default object. Save copies the live
 * values into the cache and the file. Reload and Delete overwrite the existing instance in place
 * from the cache, so references held elsewhere stay valid. The serialization callbacks store
 * SampleDict as a Base64 string because JsonUtility cannot write a Dictionary.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System;
using UnityEngine;

[Serializable]
public class PlayerData : ISerializationCallbackReceiver
{
	// Initialize
	public int Stamina = 35;
	public int Attack = 1;
	public int Level = 1;
	public int Exp = 0;
	public int GoingStageNo;
	public int EquipAcce = 9;
	public int[] AcceLevel = new int[3];
	public float[] AcceEffect = new float[3];
	public bool[] clearStage = new bool[5];
	public bool hasReward = false;
	public int rewardEffectNum = 9;
	/// <summary>
	/// Only the first entry starts true; a loaded save replaces the whole array.
	/// </summary>
	public bool[] stageAnnounce = {true, false, false, false, false };
	public bool[] tutorialAnnounce = new bool[4]; 
	[SerializeField]
	private string _sampleDictJson = string.Empty;
	public Dictionary<string, int> SampleDict = new Dictionary<string, int> { { "Key1", 50 }, { "Key2", 150 }, { "Key3", 550 } };

	private static PlayerData _instance;
	public static PlayerData Instance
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
		// Called by JsonUtility before writing, so SampleDict is stored as Base64 of
		// DataContractJsonSerializer output inside _sampleDictJson.
		_sampleDictJson = Serialize<Dictionary<string, int>>(SampleDict);
	}

	/// <summary>
	/// デシリアライズ後処理
	/// </summary>
	public void OnAfterDeserialize()
	{
		if (!string.IsNullOrEmpty(_sampleDictJson))
		{
			// Only a SerializationException is caught; in that case SampleDict becomes null.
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
		// FromJsonOverwrite fills this same object instead of making a new one, so code holding
		// Instance sees the new values.
		JsonUtility.FromJsonOverwrite(GetJson(), this);
	}
	/// <summary>
	/// データロード
	/// </summary>
	private static void Load()
	{
		// Replaces the shared instance with a new object parsed from the cache or the file.
		_instance = JsonUtility.FromJson<PlayerData>(GetJson());;
	}

	static string GetJson()
	{
		// staticのprivateなフィールドにあらかじめ格納されたJSON文字列からロードを割愛
		if (!string.IsNullOrEmpty(_jsonText))
		{
			// Once filled, the cache is returned on every call, so edits to the file during play
			// are not read.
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
			_jsonText = JsonUtility.ToJson(new PlayerData());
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
		// Resets the cache to default values and reloads this instance from it; the file changes
		// only when Save is called.
		_jsonText = JsonUtility.ToJson(new PlayerData());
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
		string FILE_NAME = "PlayerData";

		var filePath = Application.persistentDataPath + "/" + FILE_NAME;

		return filePath;
	}
   
	/// <summary>
	/// Each level adds five to Stamina, for example level 3 with Stamina 45 becomes level 4 with
	/// 50; Exp is left unchanged.
	/// </summary>
	public void LevelUp()
    {
		Level++;
		Stamina += 5;
    }
}
