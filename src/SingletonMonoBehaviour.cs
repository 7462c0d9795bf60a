using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
  private static T instance;

  /// <summary>
  /// The scene's T, looked up again when none is known yet or the known one was destroyed.
  /// </summary>
  public static T Instance
  {
    get
    {
      if (instance == null)
        instance = Object.FindObjectOfType<T>();
      return instance;
    }
  }
}
