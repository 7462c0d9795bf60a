// Stand-in for Zenject (dependency injection): [Inject] fields, private ones too, are filled with the
// instance bound in the DiContainer for the field's type.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Zenject
{
  [AttributeUsage(AttributeTargets.Field)]
  public class InjectAttribute : Attribute
  {
  }

  public class DiContainer
  {
    private readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

    public void BindInstance<T>(T instance) => this.instances[typeof(T)] = instance;

    public void Inject(object injectable)
    {
      for (Type type = injectable.GetType(); type != null; type = type.BaseType)
      {
        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
          if (field.IsDefined(typeof(InjectAttribute)))
            field.SetValue(injectable, this.instances[field.FieldType]);
        }
      }
    }
  }
}
