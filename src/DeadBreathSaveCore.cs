/*
 * Singleton that holds the save data and reads it from SaveDataManager on Start, with helpers to
 * save, count plays and wipe PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;
using Zenject;
using Sirenix.OdinInspector;

public class DeadBreathSaveCore : SingletonMonoBehaviour<DeadBreathSaveCore>
{
  public DeadBreathSaveData data = null;
  public SaveDataManager savemanager;

  private void Start()
  {
    UnityEngine.Debug.Log("セーブデータ読み込み");
    this.Load();
  }

  public void Save() => this.savemanager.Save<DeadBreathSaveData>(this.data);

  public void Load() => this.data = this.savemanager.Load<DeadBreathSaveData>(this.data);

  public void AddPlayCount()
  {
    ++this.data.playCount;
    // Caps the count at 999: incrementing from 999 gives 1000, which is set back to 999.
    if (this.data.playCount <= 999)
      return;
    this.data.playCount = 999;
  }

  [Button("Delete", Sirenix.OdinInspector.ButtonSizes.Small)]
  public void DeleteSavedata() => PlayerPrefs.DeleteAll();
}
