// Stand-in for CameraPlay (screen effects of the renderer): each call is printed.
using System;

public static class CameraPlay
{
  public static void Blur(float time) => Console.WriteLine($"[camera] Blur {time}");

  public static void Fade_OFF(float time) => Console.WriteLine($"[camera] Fade_OFF {time}");
}
