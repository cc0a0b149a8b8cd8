/*
 * Lets the player pick and fire a god power by touching its icon on the gamepad screen, and keeps
 * each icon's visibility and charge text in step with PowerTypeChanged. While the touch button is
 * held and the pad read succeeds, the touch point is mapped to world space and tested against each
 * icon mesh. A hit on a power with charges selects it and injects a fake "Power" press. Releasing
 * the touch removes that press and clears _usingPower, which keeps one touch from firing twice.
 */
using UnityEngine;
using UnityEngine.WiiU;
using System.Collections.Generic;
using System.Linq;


public class GodPowerGamePad : MonoBehaviour 
{
	[System.Serializable]
	public class GodPowerObjectPair
	{
		public GodPowerType type;
		public GameObject gameObject;
		public GameObject mask;
		public MeshRenderer mesh;
		[HideInInspector]
		public TextMesh cachedTextMesh;
	}

	public List<GodPowerObjectPair> _godPowerPairs = new List<GodPowerObjectPair>();
	private List<GodPowerObjectPair> _activeGodPowerPairs = new List<GodPowerObjectPair>();
	[SerializeField]
	private Camera GamePadCamera;

	private GamePad _gamePad;
	private bool _usingPower = false;

	private void Start()
	{
		_gamePad = GamePad.access;
		_gamePad.StopMotor();
	}

	private void Update()
	{
		if (JotunUtil.Input.GetButton("GamePadTouch", false))
		{
			var state = _gamePad.state;
			if (state.gamePadErr == VPADResult.VPAD_READ_SUCCESS && !_usingPower)
			{
				Vector3 tp = GamePadCamera.ScreenToWorldPoint(new Vector3(state.touch.x, state.touch.y));
				foreach(var pair in _godPowerPairs)
				{
					Bounds bounds = pair.mesh.bounds;

					// The y is negated and z is taken from the icon so the 2D touch point can fall
					// inside the mesh bounds; the _usingPower check stops later pairs in the same
					// loop from firing too.
					if (bounds.Contains(new Vector3(tp.x, -tp.y, pair.mesh.transform.position.z)) && JotunUtil.GodPowerManager.GetNumberAvailableCharges(pair.type) > 0 && !_usingPower)
					{
						_usingPower = true;
						JotunUtil.GodPowerManager.ChangeGodPowerByType(pair.type);
						JotunUtil.Input.AddFakeButtonDown("Power");
					}		
				}
			}	
		}
		else
		{
			JotunUtil.Input.RemoveFakeButtonDown("Power");
			_usingPower = false;
		}
	}

	private void OnEnable()
	{
		JotunUtil.GodPowerManager.PowerTypeChanged += GodPowerChanged;
	}

	private void OnDisable()
	{
		JotunUtil.GodPowerManager.PowerTypeChanged -= GodPowerChanged;
	}

	private void GodPowerChanged(GodPowerType newType, int numberOfCharges, int maxNumberOfCharges)
	{
		// An icon is shown the first time its type arrives with a nonzero maximum and hidden once
		// the maximum is zero; both paths look up the text mesh again, including inactive
		// children.
		var pair = _activeGodPowerPairs.FirstOrDefault(p => p.type == newType);
		if (maxNumberOfCharges > 0 && pair == null)
		{
			pair = _godPowerPairs.FirstOrDefault(p => p.type == newType);
			if (pair != null)
			{
				pair.mesh.gameObject.SetActive(true);
				pair.mask.gameObject.SetActive(true);
				pair.cachedTextMesh = pair.gameObject.GetComponentsInChildren<TextMesh>(true).FirstOrDefault();
				pair.cachedTextMesh.transform.parent.gameObject.SetActive(true);
				_activeGodPowerPairs.Add(pair);
			}
		}
		else if (maxNumberOfCharges == 0 && pair != null)
		{
			pair.mesh.gameObject.SetActive(false);
			pair.mask.gameObject.SetActive(false);
			pair.cachedTextMesh = pair.gameObject.GetComponentsInChildren<TextMesh>(true).FirstOrDefault();
			pair.cachedTextMesh.transform.parent.gameObject.SetActive(false);
			_activeGodPowerPairs.Remove(pair);
		}
		
		if (pair != null)
		{
			pair.cachedTextMesh.text = numberOfCharges.ToString();
		}
	}
}
