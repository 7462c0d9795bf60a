// Stand-in for Odin Inspector and Odin Serializer (Sirenix): editor attributes, with no effect at run time.
using System;

namespace Sirenix.OdinInspector
{
  public enum ButtonSizes
  {
    Small,
  }

  [AttributeUsage(AttributeTargets.Method)]
  public class ButtonAttribute : Attribute
  {
    public ButtonAttribute(string name, ButtonSizes buttonSize)
    {
    }
  }
}

// Named by `using` only in the scripts.
namespace Sirenix.Serialization
{
  public class OdinSerializeAttribute : Attribute
  {
  }
}
