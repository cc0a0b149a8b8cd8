/*
 * After each frame's updates, sets this transform's z to the source's z plus an offset.
 */
using UnityEngine;

public class CopySpriteSortLocation : MonoBehaviour {
	public SpriteSortLocation _source;
	public float _offset;
	
	void LateUpdate(){
		var newPos = this.transform.position;
		newPos.z = _source.transform.position.z + _offset;
		this.transform.position = newPos;
	}
}
