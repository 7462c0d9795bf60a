// Stand-in for Ultimate Joystick (the touch joystick): the host sets the axes of the stick of that name;
// a stick that is missing or hidden reads 0.
using System.Linq;
using UnityEngine;

public class UltimateJoystick : MonoBehaviour
{
  public string joystickName;
  public float horizontalAxis;
  public float verticalAxis;

  public static float GetHorizontalAxis(string joystickName) => Find(joystickName)?.horizontalAxis ?? 0;

  public static float GetVerticalAxis(string joystickName) => Find(joystickName)?.verticalAxis ?? 0;

  private static UltimateJoystick Find(string joystickName) => FindObjectsOfType<UltimateJoystick>().FirstOrDefault(x => x.joystickName == joystickName);
}
