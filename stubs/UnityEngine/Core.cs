// Stand-in for the engine core: objects, components, messages, the frame loop, time, scenes and resources (UnityEngine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name
        {
            get => default;
            set
            {
            }
        }

        public int GetInstanceID() => 0;
        public static bool operator ==(Object x, Object y) => false;
        public static bool operator !=(Object x, Object y) => false;
        public static implicit operator bool (Object exists) => false;
        public static T Instantiate<T>(T original)
            where T : Object => null;
        public static void Destroy(Object obj)
        {
        }

        public static void DestroyImmediate(Object obj)
        {
        }

        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T[] FindObjectsOfType<T>()
            where T : Object => null;
        public static Object[] FindObjectsOfType(Type type) => null;
    }

    public class Component : Object
    {
        public Transform transform { get => default; }
        public GameObject gameObject { get => default; }

        public T GetComponent<T>() => default;
        public T GetComponentInChildren<T>() => default;
        public T[] GetComponentsInChildren<T>() => null;
        public T[] GetComponentsInChildren<T>(bool includeInactive) => null;
        public T GetComponentInParent<T>() => default;
        public T[] GetComponents<T>() => null;
    }

    public class Behaviour : Component
    {
        public bool enabled
        {
            get => default;
            set
            {
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
        }

        public void CancelInvoke()
        {
        }

        public void CancelInvoke(string methodName)
        {
        }

        public bool IsInvoking() => false;
        public bool IsInvoking(string methodName) => false;
        public Coroutine StartCoroutine(IEnumerator routine) => null;
        public Coroutine StartCoroutine(string methodName) => null;
    }

    public sealed class GameObject : Object
    {
        public GameObject()
        {
        }

        public Transform transform { get => default; }
        public GameObject gameObject { get => default; }
        public bool activeSelf { get => default; }
        public bool activeInHierarchy { get => default; }

        public void SetActive(bool value)
        {
        }

        public string tag
        {
            get => default;
            set
            {
            }
        }

        public int layer
        {
            get => default;
            set
            {
            }
        }

        public T GetComponent<T>() => default;
        public T GetComponentInChildren<T>() => default;
        public T[] GetComponentsInChildren<T>() => null;
        public T[] GetComponentsInChildren<T>(bool includeInactive) => null;
        public T[] GetComponents<T>() => null;
        public T AddComponent<T>()
            where T : Component => null;
        public static GameObject[] FindGameObjectsWithTag(string tag) => null;
    }

    public class Transform : Component
    {
        public Vector3 position
        {
            get => default;
            set
            {
            }
        }

        public Vector3 localPosition
        {
            get => default;
            set
            {
            }
        }

        public Quaternion rotation
        {
            get => default;
            set
            {
            }
        }

        public Quaternion localRotation
        {
            get => default;
            set
            {
            }
        }

        public Vector3 localScale
        {
            get => default;
            set
            {
            }
        }

        public Vector3 lossyScale { get => default; }

        public Transform parent
        {
            get => default;
            set
            {
            }
        }

        public void SetParent(Transform parent)
        {
        }

        public void SetAsFirstSibling()
        {
        }

        public void SetAsLastSibling()
        {
        }

        public bool IsChildOf(Transform parent) => false;
        public void Rotate(Vector3 axis, float angle)
        {
        }

        public Vector3 TransformDirection(Vector3 direction) => default;
        public Vector3 TransformPoint(Vector3 position) => default;
        public Vector3 InverseTransformPoint(Vector3 position) => default;
    }

    public sealed class RectTransform : Transform
    {
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        public WaitForSeconds(float seconds)
        {
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get => default; }
        public float progress { get => default; }

        public bool allowSceneActivation
        {
            get => default;
            set
            {
            }
        }
    }

    public static class Resources
    {
        public static T[] LoadAll<T>(string path)
            where T : Object => null;
        public static AsyncOperation UnloadUnusedAssets() => null;
    }

    public static class Time
    {
        public static float time { get => default; }
        public static float deltaTime { get => default; }

        public static float timeScale
        {
            get => default;
            set
            {
            }
        }

        public static float realtimeSinceStartup { get => default; }
    }

    public static class Application
    {
        public static bool isPlaying { get => default; }
        public static string persistentDataPath { get => default; }
        public static SystemLanguage systemLanguage { get => default; }

        public static void Quit()
        {
        }
    }

    public static class Debug
    {
        public static void LogWarning(object message)
        {
        }

        public static void LogError(object message, Object context)
        {
        }
    }

    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
        }

        public static UnityEngine.AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => null;
    }
}
