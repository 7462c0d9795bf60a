using System;
using UnityEngine;

/// <summary>
/// Keeps save data in PlayerPrefs as JSON, under the name of its type.
/// </summary>
[Serializable]
public class SaveDataManager
{
  public void Save<T>(T data)
  {
    PlayerPrefs.SetString(typeof (T).Name, JsonUtility.ToJson(data));
    PlayerPrefs.Save();
  }

  /// <summary>
  /// The saved data, or the passed data when nothing is saved.
  /// </summary>
  public T Load<T>(T data) => PlayerPrefs.HasKey(typeof (T).Name) ? JsonUtility.FromJson<T>(PlayerPrefs.GetString(typeof (T).Name)) : data;
}
