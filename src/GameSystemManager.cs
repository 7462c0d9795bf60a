/*
 * References to the player, input manager and weapons, set by SceneBuilder.
 */
using UnityEngine;

public class GameSystemManager : MonoBehaviour
{
  public Transform player;
  public InputManager inputManager;
  public PlayerWeapons playerVCM;
}
