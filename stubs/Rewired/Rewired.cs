// Stand-in for the Rewired input plug-in.
using UnityEngine;

namespace Rewired
{
    public enum ControllerType
    {
        Keyboard = 0,
        Mouse = 1,
        Joystick = 2
    }

    public enum Pole
    {
        Positive = 0,
        Negative = 1
    }

    public enum AxisRange
    {
        Positive = 1,
        Negative = 2
    }

    public enum ModifierKeyFlags
    {
        None = 0
    }

    public enum ControllerElementType
    {
        Axis = 0
    }

    public static class ReInput
    {
        public static PlayerHelper players { get => default; }
        public static ControllerHelper controllers { get => default; }

        public sealed class PlayerHelper
        {
            public Player GetPlayer(int playerId) => null;
        }

        public sealed class ControllerHelper
        {
            public Keyboard Keyboard { get => default; }
            public Mouse Mouse { get => default; }

            public Controller GetLastActiveController(ControllerType controllerType) => null;
        }
    }

    public class Player
    {
        public bool GetButton(string actionName) => false;
        public bool GetButtonDown(string actionName) => false;
        public bool GetButtonUp(string actionName) => false;
        public float GetAxisRaw(string actionName) => 0;
        public ControllerHelper controllers { get => default; }

        public sealed class ControllerHelper
        {
            public int joystickCount { get => default; }

            public void AddController(Controller controller, bool removeFromOtherPlayers)
            {
            }

            public MapHelper maps { get => default; }

            public sealed class MapHelper
            {
                public ControllerMap GetFirstMapInCategory(ControllerType controllerType, int controllerId, int categoryId) => null;
            }
        }
    }

    public class Controller
    {
    }

    public class ControllerWithAxes : Controller
    {
    }

    public sealed class Keyboard : Controller
    {
        public ControllerPollingInfo[] PollForAllKeys() => null;
    }

    public sealed class Mouse : ControllerWithAxes
    {
        public ControllerPollingInfo PollForFirstElementDown() => default;
        public ControllerPollingInfo PollForFirstButtonDown() => default;
    }

    public class ControllerMap
    {
        public ActionElementMap[] GetElementMapsWithAction(string actionName) => null;
        public ActionElementMap[] GetButtonMapsWithAction(string actionName) => null;
        public bool ReplaceOrCreateElementMap(ElementAssignment elementAssignment) => false;
        public bool DeleteElementMap(int elementMapId) => false;
    }

    public class ActionElementMap
    {
        public int id { get => default; }
        public int actionId { get => default; }
        public Pole axisContribution { get => default; }
        public string elementIdentifierName { get => default; }
        public KeyCode keyboardKeyCode { get => default; }
    }

    public struct ElementAssignment
    {
        public int elementMapId;
        public ElementAssignment(KeyCode keyboardKey, ModifierKeyFlags modifierKeyFlags, int actionId, Pole axisContribution)
        {
            this = default;
        }

        public ElementAssignment(int elementIdentifierId, AxisRange axisRange, int actionId, Pole axisContribution)
        {
            this = default;
        }

        public ElementAssignment(int elementIdentifierId, int actionId, Pole axisContribution)
        {
            this = default;
        }
    }

    public struct ControllerPollingInfo
    {
        public bool success { get => default; }
        public ControllerType controllerType { get => default; }
        public int elementIdentifierId { get => default; }
        public ControllerElementType elementType { get => default; }
        public Pole axisPole { get => default; }
        public KeyCode keyboardKey { get => default; }
    }
}