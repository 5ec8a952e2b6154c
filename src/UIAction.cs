/*
 * Base for a UI step that is attempted and reports completion through a callback.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public abstract class UIAction
{
  public bool HasCompleted
  {
    get; protected set;
  }

  protected UIAction()
  {
  }

  protected UIAction(Action action)
  {
  }

  public abstract bool Attempt(Action<UIAction> onCompleteAction);
}
