/*
 * Mirrors a leader sprite onto this object's sprite. It shows the frame with the same name from a
 * matching collection in _possibleData and copies the leader's flips. LateUpdate re-syncs only
 * when the leader's sprite id, horizontal flip or collection changes, or when the leader's
 * renderer is off while this one is on. With no matching collection or frame the renderer is
 * hidden, except that _keepLastValidFrame keeps the previous frame when only the name is missing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SyncTk2dSprite : MonoBehaviour
{
	public tk2dSprite _leaderSprite;
	public List<tk2dSpriteCollectionData> _possibleData = new List<tk2dSpriteCollectionData>();
	public bool _keepLastValidFrame;
	private Dictionary<tk2dSpriteCollectionData, tk2dSpriteCollectionData> _dataMatch = new Dictionary<tk2dSpriteCollectionData, tk2dSpriteCollectionData>();
	private tk2dSprite _sprite;
	private MeshRenderer _renderer;
	private int _lastId;
	private bool _lastFlip;
	private tk2dSpriteCollectionData _lastCollection;

	private void
	Start()
	{
		_sprite = GetComponent<tk2dSprite>();
		_renderer = _sprite.GetComponentInChildren<MeshRenderer>();
		_possibleData.RemoveAll(d => d == null);
		UpdateSprite();
		// Set after UpdateSprite so the first LateUpdate sees a changed id and syncs once more.
		_lastId = -1;
	}

	private void
	LateUpdate()
	{
		if (_leaderSprite.spriteId != _lastId || _leaderSprite.FlipX != _lastFlip || _leaderSprite.Collection != _lastCollection || (!_leaderSprite.GetComponent<MeshRenderer>().enabled && _renderer.enabled))
		{
			UpdateSprite();
		}
	}

	private void
	UpdateSprite()
	{
		if (!_leaderSprite.gameObject.activeInHierarchy || !_leaderSprite.GetComponent<MeshRenderer>().enabled)
		{
			_renderer.enabled = false;
			// Forgetting the frame makes LateUpdate sync again once the leader shows.
			_lastId = -1;
			return;
		}
		tk2dSpriteCollectionData	matchingData;
		if (_dataMatch.ContainsKey(_leaderSprite.Collection))
		{
			matchingData = _dataMatch[_leaderSprite.Collection];
		}
		else
		{
			// Matches by name prefix: a leader collection "Hero" matches the first entry named
			// "HeroOutline". The result, even null, is cached per leader collection, so each is
			// searched only once.
			matchingData = _possibleData.FirstOrDefault(d => d.spriteCollectionName.StartsWith(_leaderSprite.Collection.spriteCollectionName));
			_dataMatch.Add(_leaderSprite.Collection, matchingData);
		}
		if (matchingData != null)
		{
			int	spriteIdByName = matchingData.GetSpriteIdByName(_leaderSprite.CurrentSprite.name, -1);
			if (spriteIdByName != -1)
			{
				_renderer.enabled = true;
				_sprite.SetSprite(matchingData, spriteIdByName);
				_sprite.FlipX = _leaderSprite.FlipX;
				_sprite.FlipY = _leaderSprite.FlipY;
			}
			else if (!_keepLastValidFrame)
			{
				_renderer.enabled = false;
			}
		}
		else
		{
			_renderer.enabled = false;
		}
		// Recorded even when hidden, so an unmatched frame is not retried until the leader
		// changes.
		_lastId = _leaderSprite.spriteId;
		_lastFlip = _leaderSprite.FlipX;
		_lastCollection = _leaderSprite.Collection;
	}
}
