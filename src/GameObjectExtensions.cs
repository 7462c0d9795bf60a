using UnityEngine;

public static class GameObjectExtensions
{
  /// <summary>
  /// Sets the layer of the object and of all its children.
  /// </summary>
  public static void SetLayerRecursively(this GameObject self, int layer)
  {
    self.layer = layer;
    foreach (Transform child in self.transform)
      child.gameObject.SetLayerRecursively(layer);
  }
}
