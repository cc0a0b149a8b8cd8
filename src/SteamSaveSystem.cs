/*
 * Stores the whole slot list as one BinaryFormatter file under Application.persistentDataPath,
 * named from the constructor's filename with a .sav extension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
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
		// File.Create truncates any existing file, so each save rewrites every slot.
		using (FileStream fileStream = File.Create(Application.persistentDataPath + _filepath))
		{
			binaryFormatter.Serialize(fileStream, _savedData);
		}
	}

	public override void Load()
	{
		if (File.Exists(Application.persistentDataPath + _filepath))
		{
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			using (FileStream fileStream = File.Open(Application.persistentDataPath + _filepath, FileMode.Open))
			{
				// A corrupt or incompatible file is read as no data, so a new save is made.
				try
				{
					_savedData = (List<T>)binaryFormatter.Deserialize(fileStream);
				}
				catch (Exception e) when (e is SerializationException || e is InvalidCastException)
				{
				}
			}
		}
		// A missing file leaves _savedData unchanged. Exceptions other than the two caught, such
		// as I/O errors on open, skip this call.
		LoadingCompleted();
	}
}
