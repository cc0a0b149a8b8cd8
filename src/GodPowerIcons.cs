/*
 * Lays out the HUD row of god power icons and highlights the selected one, driven only by
 * PowerTypeChanged. A type with a nonzero maximum joins the active list, which is sorted by
 * JotunUtil.GetGodPowerOrder and placed left to right _iconSpacing apart. A type whose maximum
 * reaches zero leaves the list. Each event resets every active icon to base height and unit scale,
 * then gives the event's icon, if active, the selector's scale and height and moves the selector
 * onto it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class GodPowerIcons : MonoBehaviour 
{
	[System.Serializable]
	public class GodPowerObjectPair
	{
		public GodPowerType type;
		public GameObject gameObject;
		[HideInInspector]
		public TextMesh cachedTextMesh;
	}

	public List<GodPowerObjectPair> _godPowerPairs = new List<GodPowerObjectPair>();
	private List<GodPowerObjectPair> _activeGodPowerPairs = new List<GodPowerObjectPair>();

	public GameObject _selector;
	public float _iconSpacing = 1.35f;

	private void OnEnable()
	{
		JotunUtil.GodPowerManager.PowerTypeChanged += GodPowerChanged;
	}

	private void OnDisable()
	{
		JotunUtil.GodPowerManager.PowerTypeChanged -= GodPowerChanged;
	}

    private void OrderGodPowersIcons()
    {
        for (int i = 0; i < _activeGodPowerPairs.Count; i++)
        {
            // Example: with spacing 1.35 the third icon (i = 2) sits at x = 2.7.
            _activeGodPowerPairs[i].gameObject.transform.localPosition = Vector3.right * _iconSpacing * i;
        }
    }

	private void GodPowerChanged(GodPowerType newType, int numberOfCharges, int maxNumberOfCharges)
	{
		var pair = _activeGodPowerPairs.FirstOrDefault(p => p.type == newType);
		if (maxNumberOfCharges > 0 && pair == null)
		{
			pair = _godPowerPairs.FirstOrDefault(p => p.type == newType);
			if (pair != null)
			{
				_activeGodPowerPairs.Add(pair);
				_activeGodPowerPairs.Sort((a, b) => JotunUtil.GetGodPowerOrder(a.type).CompareTo(JotunUtil.GetGodPowerOrder(b.type)));
				pair.gameObject.SetActive(true);
				pair.cachedTextMesh = pair.gameObject.GetComponentInChildren<TextMesh>();
				OrderGodPowersIcons();
			}
		}
		else if (maxNumberOfCharges == 0 && pair != null)
		{
			pair.gameObject.SetActive(false);
			_activeGodPowerPairs.Remove(pair);
			// Clearing pair makes the code below hide the selector instead of highlighting a
			// removed icon.
			pair = null;
			OrderGodPowersIcons();
		}

		foreach (var godPowers in _activeGodPowerPairs)
		{
			godPowers.gameObject.transform.localPosition = new Vector3(godPowers.gameObject.transform.localPosition.x, 0, godPowers.gameObject.transform.localPosition.z);
			godPowers.gameObject.transform.localScale = Vector3.one;
		}

		if (pair != null)
		{
			pair.cachedTextMesh.text = numberOfCharges.ToString();
			pair.gameObject.transform.localScale = _selector.transform.localScale;
			pair.gameObject.transform.localPosition = new Vector3(pair.gameObject.transform.localPosition.x, _selector.transform.localPosition.y, pair.gameObject.transform.localPosition.z);
			_selector.SetActive(true);
			_selector.transform.position = pair.gameObject.transform.position;
		}
		else
		{
			_selector.SetActive(false);
		}
	}
}
