/*
 * Destroys its object on start only when the saved difficulty matches the one chosen in the
 * inspector.
 */
using UnityEngine;

public class DifficultyEvenDeleteObject : MonoBehaviour
{
  public GameSystem.DIFFICULTY difficulty = GameSystem.DIFFICULTY.NOMAL;

  private void Start()
  {
    if (DeadBreathSaveCore.Instance.data.difficulty != (int) this.difficulty)
      return;
    Destroy(this.gameObject);
  }
}
