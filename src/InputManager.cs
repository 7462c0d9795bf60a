using UnityEngine;

public class InputManager : MonoBehaviour
{
  /// <summary>
  /// The on-screen controls, the move stick among them; a hidden stick reads 0.
  /// </summary>
  public GameObject controls;

  public void SetEnabled(bool enabled) => this.controls.SetActive(enabled);
}
