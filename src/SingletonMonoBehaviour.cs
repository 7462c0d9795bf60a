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
      if (SingletonMonoBehaviour<T>.instance == null)
        SingletonMonoBehaviour<T>.instance = Object.FindObjectOfType<T>();
      return SingletonMonoBehaviour<T>.instance;
    }
  }
}
