// Stand-in for Master Audio (DarkTonic.MasterAudio), the audio device: it keeps which sounds play and
// each group's volume for the host to read, and prints each call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
  public class MasterAudio
  {
    public static readonly HashSet<string> playing = new HashSet<string>();
    public static readonly Dictionary<string, float> volumes = new Dictionary<string, float>();

    public static void PlaySound(string sType) => Play(sType);

    public static void PlaySound3DFollowTransform(string sType, Transform sourceTrans, float volumePercentage) => Play(sType);

    public static void PlaySound3DAtTransform(string sType, Transform sourceTrans) => Play(sType);

    public static void StopAllOfSound(string sType) => Stop(sType, "stop ");

    public static void FadeOutAllOfSound(string sType, float fadeTime) => Stop(sType, "fade out ");

    // Printed only when the volume changes, since the game sets it every frame.
    public static void SetGroupVolume(string sGroupName, float volumeLevel)
    {
      if (volumes.TryGetValue(sGroupName, out float old) && old == volumeLevel)
        return;
      volumes[sGroupName] = volumeLevel;
      Console.WriteLine($"[audio] volume {sGroupName} {volumeLevel:0.00}");
    }

    private static void Play(string sType)
    {
      playing.Add(sType);
      Console.WriteLine("[audio] play " + sType);
    }

    private static void Stop(string sType, string call)
    {
      playing.Remove(sType);
      Console.WriteLine("[audio] " + call + sType);
    }
  }
}
