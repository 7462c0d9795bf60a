// Stand-in for Behavior Designer (BehaviorDesigner.Runtime): the tree keeps its variables. Its graph is
// editor data like a scene, so the host ticks the tasks itself.
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
  public class BehaviorTree : MonoBehaviour
  {
    public readonly Dictionary<string, object> variables = new Dictionary<string, object>();

    public void SetVariableValue(string name, object value) => this.variables[name] = value;
  }

  public abstract class SharedVariable<T>
  {
    protected T mValue;

    public T Value
    {
      get => this.mValue;
      set => this.mValue = value;
    }
  }
}

namespace BehaviorDesigner.Runtime.Tasks
{
  public enum TaskStatus
  {
    Inactive,
    Failure,
    Success,
    Running,
  }

  public abstract class Task
  {
    public virtual void OnStart()
    {
    }

    public virtual TaskStatus OnUpdate() => TaskStatus.Success;
  }

  public abstract class Action : Task
  {
  }

  public abstract class Conditional : Task
  {
  }
}
