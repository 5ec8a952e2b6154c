/*
 * Holds one callback to run for signals of type T.
 */
using System;
using Engine.Core;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Engine.Messaging
{
  public class SignalHandler<T> where T : ISignal {

    public Action<T> Callback;

    public SignalHandler( Action<T> callback ) {
      this.Callback = callback;
    }
  }
}
