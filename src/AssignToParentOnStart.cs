/*
 * Reparents this object under _parent when Start runs.
 */
using UnityEngine;

public class AssignToParentOnStart : MonoBehaviour 
{
	public Transform _parent;

	void Start()
	{
		transform.parent = _parent;
	}
}
