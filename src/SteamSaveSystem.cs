using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class SteamSaveSystem<T> : SaveSystem<T> where T : new()
{
	private string _filepath;

	public SteamSaveSystem(string filename)
		: base(filename)
	{
		_filepath = "/" + filename + ".sav";
	}

	public override void Save()
	{
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		FileStream fileStream = File.Create(Application.persistentDataPath + _filepath);
		binaryFormatter.Serialize(fileStream, _savedData);
		fileStream.Close();
	}

	public override void Load()
	{
		if (File.Exists(Application.persistentDataPath + _filepath))
		{
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			FileStream fileStream = File.Open(Application.persistentDataPath + _filepath, FileMode.Open);
			_savedData = (List<T>)binaryFormatter.Deserialize(fileStream);
			fileStream.Close();
		}
		LoadingCompleted();
	}
}
