/*
 * Generic base for save backends: it keeps a list of data slots, creates slots on demand and
 * signals when loading finishes. Its own Save and Load do no I/O.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class SaveSystem<T> where T : new()
{
	public delegate void LoadingCompleteHandler();

	protected List<T> _savedData;

	private bool _isReady;

	public bool IsReady => _isReady;

	public event LoadingCompleteHandler LoadingComplete;

	public SaveSystem(string filename)
	{
	}

	public virtual void Save()
	{
	}

	public virtual void Load()
	{
		LoadingCompleted();
	}

	protected void LoadingCompleted()
	{
		if (this.LoadingComplete != null)
		{
			this.LoadingComplete();
		}
		// Handlers run before this line, so IsReady still reads false inside a LoadingComplete
		// handler.
		_isReady = true;
	}

	public T GetData(int index = 0)
	{
		if (_savedData == null)
		{
			_savedData = new List<T>();
		}
		// Each new slot gets its own instance.
		while (index >= _savedData.Count)
		{
			_savedData.Add(new T());
		}
		return _savedData[index];
	}

	public virtual bool IsSaving()
	{
		return false;
	}
}
