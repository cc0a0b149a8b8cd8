/*
 * Copies the inspector's sorting layer and order onto the renderer whenever Unity validates the
 * component's values.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class SetSortingLayer : MonoBehaviour 
{
	public string _sortingLayer;
	public int _sortingOrder;
	
	void OnValidate () 
	{
		GetComponent<Renderer>().sortingLayerName = _sortingLayer;
		GetComponent<Renderer>().sortingOrder = _sortingOrder;
	}
}
