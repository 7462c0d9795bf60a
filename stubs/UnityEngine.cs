// Stand-in for the Unity engine (UnityEngine with its UI, EventSystems, Events, SceneManagement, AI and
// Analytics parts): only the members that the game's scripts and the host call. Engine.Run is the frame
// loop that the host drives; nothing runs on a thread of its own. The ad SDK and analytics only print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
  public class Object
  {
    public string name;
    internal bool destroyed;

    // A destroyed object compares equal to null, as in Unity.
    public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);

    public static bool operator !=(Object a, Object b) => !(a == b);

    public override bool Equals(object other) => this == other as Object;

    public override int GetHashCode() => base.GetHashCode();

    private static bool IsNull(Object obj) => obj is null || obj.destroyed;

    internal Object Copy() => (Object) this.MemberwiseClone();

    /// <summary>
    /// Takes effect at once, where Unity waits until the end of the frame, and no OnDestroy is
    /// sent.
    /// </summary>
    public static void Destroy(Object obj)
    {
      if (obj is GameObject gameObject)
        gameObject.Unload();
      else if (obj is Component component)
      {
        component.gameObject.components.Remove(component);
        component.destroyed = true;
      }
    }

    public static GameObject Instantiate(GameObject original) => original.Clone(null);

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() where T : Object =>
      GameObject.all.Where(x => x.activeInHierarchy).SelectMany(x => x.components.OfType<T>()).ToArray();
  }

  public sealed class GameObject : Object
  {
    internal static readonly List<GameObject> all = new List<GameObject>();
    internal readonly List<Component> components = new List<Component>();
    internal readonly List<IDisposable> disposables = new List<IDisposable>();
    public int layer;

    public GameObject(string name = "New Game Object")
    {
      this.name = name;
      this.transform = this.AddComponent<Transform>();
      all.Add(this);
    }

    public Transform transform { get; }

    public bool activeSelf { get; private set; } = true;

    public bool activeInHierarchy => this.activeSelf && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value) => this.activeSelf = value;

    public T GetComponent<T>() => this.components.OfType<T>().FirstOrDefault();

    public T[] GetComponents<T>() => this.components.OfType<T>().ToArray();

    /// <summary>
    /// Unlike Unity, neither Awake nor OnEnable is called here, and SetActive sends no OnEnable or
    /// OnDisable either.
    /// </summary>
    public T AddComponent<T>() where T : Component, new()
    {
      T component = new T { gameObject = this };
      this.components.Add(component);
      return component;
    }

    internal GameObject Clone(Transform parent)
    {
      GameObject copy = new GameObject(this.name) { layer = this.layer, activeSelf = this.activeSelf };
      copy.transform.parent = parent;
      copy.transform.position = this.transform.position;
      copy.transform.eulerAngles = this.transform.eulerAngles;
      foreach (Component original in this.components.Where(x => !(x is Transform)))
      {
        // A shallow copy: lists and other reference fields stay shared with the original.
        // References into the copied hierarchy are not remapped as Unity's Instantiate does.
        Component component = (Component) original.Copy();
        component.gameObject = copy;
        if (component is MonoBehaviour behaviour)
          behaviour.started = false;
        copy.components.Add(component);
      }
      foreach (Transform child in this.transform)
        child.gameObject.Clone(copy.transform);
      return copy;
    }

    internal void Unload()
    {
      if (this.destroyed)
        return;
      this.destroyed = true;
      all.Remove(this);
      this.transform.parent = null;
      foreach (Transform child in this.transform)
        child.gameObject.Unload();
      this.components.ForEach(x => x.destroyed = true);
      this.disposables.ForEach(x => x.Dispose());
    }
  }

  public class Component : Object
  {
    public GameObject gameObject { get; internal set; }

    public Transform transform => this.gameObject.transform;

    public T GetComponent<T>() => this.gameObject.GetComponent<T>();
  }

  public class Behaviour : Component
  {
  }

  public class MonoBehaviour : Behaviour
  {
    internal bool started;
  }

  public class Transform : Component, IEnumerable
  {
    /// <summary>
    /// Plain world values with no local space: moving or turning a parent leaves its children in
    /// place, unlike Unity.
    /// </summary>
    public Vector3 position;
    public Vector3 eulerAngles;
    private readonly List<Transform> children = new List<Transform>();
    private Transform parentTransform;

    public Transform parent
    {
      get => this.parentTransform;
      set
      {
        this.parentTransform?.children.Remove(this);
        this.parentTransform = value;
        value?.children.Add(this);
      }
    }

    public Quaternion rotation
    {
      get => new Quaternion { eulerAngles = this.eulerAngles };
      set => this.eulerAngles = value.eulerAngles;
    }

    public IEnumerator GetEnumerator() => this.children.ToList().GetEnumerator();

    public void LookAt(Transform target) => this.LookAt(target.position);

    public void LookAt(Vector3 worldPosition)
    {
      float x = worldPosition.x - this.position.x, y = worldPosition.y - this.position.y, z = worldPosition.z - this.position.z;
      // Angles come out from -180 to 180 here, where Unity's eulerAngles reads 0 to 360.
      this.eulerAngles = new Vector3(-MathF.Atan2(y, MathF.Sqrt(x * x + z * z)) * 180f / MathF.PI, MathF.Atan2(x, z) * 180f / MathF.PI, 0);
    }
  }

  public struct Vector3
  {
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

    public override string ToString() => FormattableString.Invariant($"({this.x:F1}, {this.y:F1}, {this.z:F1})");
  }

  public struct Quaternion
  {
    public Vector3 eulerAngles;
  }

  // The frame loop: the host runs frames here, as the engine's player loop would.
  public static class Engine
  {
    public static void Run(float seconds, float deltaTime = 0.02f)
    {
      for (int frame = (int) Math.Ceiling(seconds / deltaTime - 0.001f); frame > 0; frame--)
        Frame(deltaTime);
    }

    private static void Frame(float deltaTime)
    {
      Time.deltaTime = deltaTime;
      AsyncOperation.FinishAll();
      foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(x => !x.started))
      {
        if (behaviour.destroyed)
          continue;
        behaviour.started = true;
        Call(behaviour, "Start");
      }
      // With no enabled flag, every started behaviour on an active object gets Update. LateUpdate,
      // FixedUpdate and OnDestroy are never sent.
      foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(x => x.started))
      {
        if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
          Call(behaviour, "Update");
      }
      UniRx.FrameClock.Tick(deltaTime);
      DG.Tweening.DOTween.Update(deltaTime);
    }

    private static void Call(MonoBehaviour behaviour, string message) =>
      behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
        ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
  }

  public static class Time
  {
    public static float deltaTime { get; internal set; }
  }

  public static class Debug
  {
    public static void Log(object message) => Console.WriteLine(message);

    public static void LogError(object message) => Console.WriteLine(message);
  }

  public class Animator : Behaviour
  {
    public string currentState;

    /// <summary>
    /// Switches at once, with no blend.
    /// </summary>
    public void CrossFade(string stateName, float normalizedTransitionDuration) => this.currentState = stateName;
  }

  public class Light : Behaviour
  {
  }

  public class CanvasGroup : Behaviour
  {
    public float alpha = 1f;
    public bool blocksRaycasts = true;
  }

  public class AsyncOperation
  {
    private static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
    private readonly Action onDone;

    internal AsyncOperation(Action onDone)
    {
      this.onDone = onDone;
      pending.Add(this);
    }

    public event Action<AsyncOperation> completed;

    public bool isDone { get; private set; }

    internal static void FinishAll()
    {
      foreach (AsyncOperation operation in pending.ToList())
      {
        pending.Remove(operation);
        operation.isDone = true;
        operation.onDone();
        operation.completed?.Invoke(operation);
      }
    }
  }

  // Kept in a file beside the program, so that a save outlives the run.
  public static class PlayerPrefs
  {
    private static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
    private static Dictionary<string, string> values;

    private static Dictionary<string, string> Values => values ??= File.Exists(path)
      ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
      : new Dictionary<string, string>();

    /// <summary>
    /// Stays in memory until Save; Unity also writes on quit, which never happens here.
    /// </summary>
    public static void SetString(string key, string value) => Values[key] = value;

    public static string GetString(string key) => Values.TryGetValue(key, out string value) ? value : string.Empty;

    public static bool HasKey(string key) => Values.ContainsKey(key);

    public static void DeleteAll()
    {
      Values.Clear();
      Save();
    }

    public static void Save() => File.WriteAllText(path, JsonSerializer.Serialize(Values));
  }

  public static class JsonUtility
  {
    /// <summary>
    /// Writes public properties as well as fields, while Unity's JsonUtility writes only
    /// serializable fields and skips properties.
    /// </summary>
    private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

    public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
  }

  // The ad SDK is a service that is not rebuilt: the call is printed and nothing is shown.
  public class AndroidJavaClass : IDisposable
  {
    private readonly string className;

    public AndroidJavaClass(string className) => this.className = className;

    public void CallStatic(string methodName, params object[] args) => Console.WriteLine($"[ad] {this.className}.{methodName}");

    // The stand-in holds no native handle to release.
    public void Dispose()
    {
    }
  }
}

namespace UnityEngine.SceneManagement
{
  public enum LoadSceneMode
  {
    Additive,
  }

  // Scenes are not written, so a loaded scene is empty; the host builds its objects.
  public static class SceneManager
  {
    public static string lastLoaded { get; private set; }

    public static void LoadScene(string sceneName)
    {
      UnloadAll();
      Loaded(sceneName);
    }

    // Only Additive is asked for: the objects stay.
    public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => new AsyncOperation(() => Loaded(sceneName));

    private static void UnloadAll() => GameObject.all.Where(x => x.transform.parent == null).ToList().ForEach(Object.Destroy);

    private static void Loaded(string sceneName)
    {
      lastLoaded = sceneName;
      Console.WriteLine("[scene] loaded " + sceneName);
    }
  }
}

namespace UnityEngine.EventSystems
{
  public abstract class UIBehaviour : MonoBehaviour
  {
  }

  public interface ISelectHandler
  {
    void OnSelect(BaseEventData eventData);
  }

  public class BaseEventData
  {
    public BaseEventData(EventSystem eventSystem)
    {
    }
  }

  public class EventSystem
  {
    public static EventSystem current { get; } = new EventSystem();

    // Each selection reaches the object's handlers, as a user's click does.
    public void SetSelectedGameObject(GameObject selected)
    {
      // No deselect reaches the previous selection, and selecting the same object again repeats
      // OnSelect, which Unity's EventSystem skips.
      foreach (ISelectHandler handler in selected.GetComponents<ISelectHandler>())
        handler.OnSelect(new BaseEventData(this));
    }
  }
}

namespace UnityEngine.Events
{
  public class UnityEvent
  {
    private Action calls;

    public void AddListener(Action call) => this.calls += call;

    public void RemoveListener(Action call) => this.calls -= call;

    public void Invoke() => this.calls?.Invoke();
  }
}

namespace UnityEngine.UI
{
  public class Text : UIBehaviour
  {
    public string text = string.Empty;
  }

  public class Selectable : UIBehaviour
  {
    public bool interactable = true;

    public void Select() => EventSystem.current.SetSelectedGameObject(this.gameObject);
  }

  public class Button : Selectable
  {
    public readonly UnityEvent onClick = new UnityEvent();

    // A click on a hidden or non-interactable button does nothing.
    public void Click()
    {
      if (this.interactable && this.gameObject.activeInHierarchy)
        this.onClick.Invoke();
    }
  }

  public class Dropdown : Selectable
  {
    /// <summary>
    /// Setting it fires no onValueChanged, unlike Unity's Dropdown.
    /// </summary>
    public int value;
  }

  public class Slider : Selectable
  {
    public float value;
  }
}

namespace UnityEngine.AI
{
  public class NavMeshAgent : Behaviour
  {
    /// <summary>
    /// Always succeeds, where Unity's Warp returns false for a point off the NavMesh.
    /// </summary>
    public bool Warp(Vector3 newPosition)
    {
      this.transform.position = newPosition;
      return true;
    }
  }
}

namespace UnityEngine.Analytics
{
  public static class Analytics
  {
    public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
      Console.WriteLine($"[analytics] {customEventName} " + string.Join(", ", eventData.Select(x => $"{x.Key}={x.Value}")));
  }
}

// Named by `using` only in the scripts.
namespace UnityEngine.Networking
{
  public class UnityWebRequest
  {
  }
}

namespace UnityEngine.Serialization
{
  public class FormerlySerializedAsAttribute : Attribute
  {
  }
}

namespace UnityEngine.Scripting
{
  public class PreserveAttribute : Attribute
  {
  }
}
