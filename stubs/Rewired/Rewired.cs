// Stand-in for the Rewired input plug-in.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
	public enum ControllerType { Keyboard = 0, Mouse = 1, Joystick = 2 }

	public enum Pole { Positive = 0, Negative = 1 }

	public enum AxisRange { Positive = 1, Negative = 2 }

	public enum ModifierKeyFlags { None = 0 }

	public enum ControllerElementType { Axis = 0, Button = 1 }

	public static class ReInput
	{
		private static PlayerHelper _players;
		private static ControllerHelper _controllers;
		private static int _nextElementMapId;
		internal static List<string> actions;

		/// <summary>
		/// Bindings here come from a text resource read on first use, unlike Rewired, which takes
		/// its maps from the data of its Input Manager in the scene.
		/// </summary>
		public static PlayerHelper players { get { Load(); return _players; } }
		public static ControllerHelper controllers { get { Load(); return _controllers; } }

		// The bindings are read again from the file at the next use.
		internal static void ResetState() => _players = null;

		internal static int NextElementMapId() => _nextElementMapId++;

		internal static int ActionId(string actionName) => actions.IndexOf(actionName);

		// Lines of Rewired/Bindings.txt: "Action Keyboard|Mouse Element [Positive|Negative]", or a lone action name
		// for an action without a key or mouse binding; '#' starts a comment line. Action ids follow first appearance.
		private static void Load()
		{
			if (_players != null)
			{
				return;
			}
			actions = new List<string>();
			_nextElementMapId = 0;
			_controllers = new ControllerHelper();
			Player player = new Player(new ControllerMap(ControllerType.Keyboard), new ControllerMap(ControllerType.Mouse));
			player.controllers.AddController(_controllers.Keyboard, false);
			player.controllers.AddController(_controllers.Mouse, false);
			_players = new PlayerHelper();
			_players.all[0] = player;
			foreach (string line in Resources.Load<TextAsset>("Rewired/Bindings").text.Split('\n'))
			{
				string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
				if (words.Length == 0 || words[0].StartsWith("#"))
				{
					continue;
				}
				if (ActionId(words[0]) < 0)
				{
					actions.Add(words[0]);
				}
				if (words.Length < 3)
				{
					continue;
				}
				Pole pole = words.Length > 3 ? Enum.Parse<Pole>(words[3]) : Pole.Positive;
				ControllerType type = Enum.Parse<ControllerType>(words[1]);
				ElementAssignment assignment = type == ControllerType.Keyboard
					? new ElementAssignment(Enum.Parse<KeyCode>(words[2]), ModifierKeyFlags.None, ActionId(words[0]), pole)
					: new ElementAssignment(Mouse.ElementId(words[2]), ActionId(words[0]), pole);
				if (!player.controllers.maps.GetFirstMapInCategory(type, 0, 0).ReplaceOrCreateElementMap(assignment))
				{
					throw new FormatException("Bad binding: " + line);
				}
			}
		}

		public sealed class PlayerHelper
		{
			internal readonly Dictionary<int, Player> all = new Dictionary<int, Player>();

			// Player 0 holds the keyboard and mouse maps; any other id gets an empty player.
			public Player GetPlayer(int playerId)
			{
				if (!all.TryGetValue(playerId, out Player player))
				{
					all[playerId] = player = new Player(null, null);
				}
				return player;
			}
		}

		public sealed class ControllerHelper
		{
			public Keyboard Keyboard { get; } = new Keyboard();
			public Mouse Mouse { get; } = new Mouse();

			// No joystick is connected here.
			public Controller GetLastActiveController(ControllerType controllerType) => controllerType == ControllerType.Keyboard ? Keyboard : controllerType == ControllerType.Mouse ? Mouse : null;
		}
	}

	public class Player
	{
		internal Player(ControllerMap keyboardMap, ControllerMap mouseMap) => controllers = new ControllerHelper(this, keyboardMap, mouseMap);

		public ControllerHelper controllers { get; }

		public bool GetButton(string actionName) => Value(actionName, true) != 0;
		public bool GetButtonDown(string actionName) => Value(actionName, true) != 0 && Value(actionName, false) == 0;
		public bool GetButtonUp(string actionName) => Value(actionName, true) == 0 && Value(actionName, false) != 0;
		public float GetAxisRaw(string actionName) => Value(actionName, true);

		// The action's value this frame (now) or the frame before: +1 per positive element held, -1 per negative one, clamped.
		private float Value(string actionName, bool now)
		{
			int actionId = ReInput.ActionId(actionName);
			float value = 0;
			foreach (ControllerMap map in new[] { controllers.maps.keyboard, controllers.maps.mouse })
			{
				foreach (ActionElementMap element in map?.elements ?? Enumerable.Empty<ActionElementMap>())
				{
					if (element.actionId == actionId && element.IsHeld(now))
					{
						value += element.axisContribution == Pole.Positive ? 1 : -1;
					}
				}
			}
			return Math.Clamp(value, -1f, 1f);
		}

		public sealed class ControllerHelper
		{
			private readonly Player _player;
			private readonly List<Controller> _controllers = new List<Controller>();

			internal ControllerHelper(Player player, ControllerMap keyboardMap, ControllerMap mouseMap)
			{
				_player = player;
				maps = new MapHelper { keyboard = keyboardMap, mouse = mouseMap };
			}

			/// <summary>
			/// Only the keyboard and mouse are ever added to a player in this stub, so this count
			/// stays zero, unlike Rewired, which counts the joysticks assigned to the player.
			/// </summary>
			public int joystickCount => _controllers.Count(c => c.type == ControllerType.Joystick);
			public MapHelper maps { get; }

			public void AddController(Controller controller, bool removeFromOtherPlayers)
			{
				if (controller == null)
				{
					return;
				}
				if (removeFromOtherPlayers)
				{
					foreach (Player other in ReInput.players.all.Values)
					{
						other.controllers._controllers.Remove(controller);
					}
				}
				if (!_controllers.Contains(controller))
				{
					_controllers.Add(controller);
				}
			}

			public sealed class MapHelper
			{
				internal ControllerMap keyboard, mouse;

				// Each controller has one map, in category 0.
				public ControllerMap GetFirstMapInCategory(ControllerType controllerType, int controllerId, int categoryId)
				{
					if (controllerId != 0 || categoryId != 0)
					{
						return null;
					}
					return controllerType == ControllerType.Keyboard ? keyboard : controllerType == ControllerType.Mouse ? mouse : null;
				}
			}
		}
	}

	public class Controller
	{
		internal ControllerType type;
	}

	public class ControllerWithAxes : Controller
	{
	}

	public sealed class Keyboard : Controller
	{
		// The keyboard's keys are the engine key codes below the mouse buttons (Mouse0 = 323).
		private static readonly KeyCode[] keys = Enum.GetValues<KeyCode>().Where(k => k > KeyCode.None && (int)k < 323).Distinct().ToArray();

		internal Keyboard() => type = ControllerType.Keyboard;

		public ControllerPollingInfo[] PollForAllKeys() => keys.Where(k => Input.GetKey(k)).Select(k => new ControllerPollingInfo(ControllerType.Keyboard, (int)k, ControllerElementType.Button, k)).ToArray();
	}

	public sealed class Mouse : ControllerWithAxes
	{
		// Element ids: the engine's mouse buttons 0 to 6, then three axes, which never move here (the engine stand-in has no mouse motion or wheel).
		internal static readonly string[] elementNames = { "Left Mouse Button", "Right Mouse Button", "Middle Mouse Button", "Mouse Button 4", "Mouse Button 5", "Mouse Button 6", "Mouse Button 7", "Mouse Horizontal", "Mouse Vertical", "Mouse Wheel" };
		internal const int firstAxis = 7;

		internal Mouse() => type = ControllerType.Mouse;

		// By name, spaces left out or not.
		internal static int ElementId(string name) => Array.FindIndex(elementNames, n => n == name || n.Replace(" ", string.Empty) == name);

		/// <summary>
		/// Only mouse buttons are polled in this stub, unlike Rewired, where a moved mouse axis can
		/// also count as the first element.
		/// </summary>
		public ControllerPollingInfo PollForFirstElementDown() => PollForFirstButtonDown();

		public ControllerPollingInfo PollForFirstButtonDown()
		{
			for (int button = 0; button < firstAxis; button++)
			{
				if (Input.GetMouseButtonDown(button))
				{
					return new ControllerPollingInfo(ControllerType.Mouse, button, ControllerElementType.Button, KeyCode.None);
				}
			}
			return default;
		}
	}

	public class ControllerMap
	{
		private readonly ControllerType _type;
		internal readonly List<ActionElementMap> elements = new List<ActionElementMap>();

		internal ControllerMap(ControllerType type) => _type = type;

		public ActionElementMap[] GetElementMapsWithAction(string actionName) => elements.Where(e => e.actionId == ReInput.ActionId(actionName)).ToArray();
		public ActionElementMap[] GetButtonMapsWithAction(string actionName) => GetElementMapsWithAction(actionName).Where(e => e.elementType == ControllerElementType.Button).ToArray();
		public bool DeleteElementMap(int elementMapId) => elements.RemoveAll(e => e.id == elementMapId) > 0;

		// Replaces the element map with the assignment's elementMapId if this map has it, else adds a new one.
		// Fails for an unknown action, or an element this controller does not have.
		public bool ReplaceOrCreateElementMap(ElementAssignment assignment)
		{
			bool valid = _type == ControllerType.Keyboard
				? assignment.keyboardKey != KeyCode.None
				: assignment.keyboardKey == KeyCode.None && assignment.elementIdentifierId >= 0 && assignment.elementIdentifierId < Mouse.elementNames.Length
					&& (assignment.elementIdentifierId >= Mouse.firstAxis) == (assignment.elementType == ControllerElementType.Axis);
			if (!valid || assignment.actionId < 0 || assignment.actionId >= ReInput.actions.Count)
			{
				return false;
			}
			ActionElementMap element = elements.Find(e => e.id == assignment.elementMapId);
			if (element == null)
			{
				elements.Add(element = new ActionElementMap(ReInput.NextElementMapId(), _type));
			}
			element.actionId = assignment.actionId;
			element.axisContribution = assignment.axisContribution;
			element.elementIdentifierId = assignment.elementIdentifierId;
			element.elementType = assignment.elementType;
			return true;
		}
	}

	public class ActionElementMap
	{
		private readonly ControllerType _controllerType;

		internal ActionElementMap(int id, ControllerType controllerType)
		{
			this.id = id;
			_controllerType = controllerType;
		}

		public int id { get; }
		public int actionId { get; internal set; }
		public Pole axisContribution { get; internal set; }
		public int elementIdentifierId { get; internal set; }
		internal ControllerElementType elementType;
		public KeyCode keyboardKeyCode => _controllerType == ControllerType.Keyboard ? (KeyCode)elementIdentifierId : KeyCode.None;
		public string elementIdentifierName => _controllerType == ControllerType.Keyboard ? keyboardKeyCode.ToString() : Mouse.elementNames[elementIdentifierId];

		// Held this frame (now), or held the frame before: still held and not just pressed, or just released.
		internal bool IsHeld(bool now)
		{
			if (_controllerType == ControllerType.Keyboard)
			{
				KeyCode key = keyboardKeyCode;
				return now ? Input.GetKey(key) : Input.GetKey(key) && !Input.GetKeyDown(key) || Input.GetKeyUp(key);
			}
			if (elementType == ControllerElementType.Axis)
			{
				return false;
			}
			int button = elementIdentifierId;
			return now ? Input.GetMouseButton(button) : Input.GetMouseButton(button) && !Input.GetMouseButtonDown(button) || Input.GetMouseButtonUp(button);
		}
	}

	public struct ElementAssignment
	{
		public int elementMapId;
		internal int elementIdentifierId;
		internal KeyCode keyboardKey;
		internal ControllerElementType elementType;
		internal int actionId;
		internal Pole axisContribution;

		/// <summary>
		/// The modifier key flags are ignored in this stub, unlike Rewired, where they make the
		/// binding a key combination.
		/// </summary>
		public ElementAssignment(KeyCode keyboardKey, ModifierKeyFlags modifierKeyFlags, int actionId, Pole axisContribution)
			: this((int)keyboardKey, ControllerElementType.Button, actionId, axisContribution) => this.keyboardKey = keyboardKey;

		// A mouse axis: this stand-in binds the whole axis (its axes never move).
		public ElementAssignment(int elementIdentifierId, AxisRange axisRange, int actionId, Pole axisContribution)
			: this(elementIdentifierId, ControllerElementType.Axis, actionId, axisContribution)
		{
		}

		public ElementAssignment(int elementIdentifierId, int actionId, Pole axisContribution)
			: this(elementIdentifierId, ControllerElementType.Button, actionId, axisContribution)
		{
		}

		private ElementAssignment(int elementIdentifierId, ControllerElementType elementType, int actionId, Pole axisContribution)
		{
			elementMapId = -1;
			this.elementIdentifierId = elementIdentifierId;
			keyboardKey = KeyCode.None;
			this.elementType = elementType;
			this.actionId = actionId;
			this.axisContribution = axisContribution;
		}
	}

	public struct ControllerPollingInfo
	{
		internal ControllerPollingInfo(ControllerType controllerType, int elementIdentifierId, ControllerElementType elementType, KeyCode keyboardKey)
		{
			success = true;
			this.controllerType = controllerType;
			this.elementIdentifierId = elementIdentifierId;
			this.elementType = elementType;
			axisPole = Pole.Positive;
			this.keyboardKey = keyboardKey;
		}

		public bool success { get; }
		public ControllerType controllerType { get; }
		public int elementIdentifierId { get; }
		public ControllerElementType elementType { get; }
		public Pole axisPole { get; }
		public KeyCode keyboardKey { get; }
	}
}
