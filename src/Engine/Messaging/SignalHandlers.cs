/*
 * Keeps the callbacks registered for one signal type and runs each one on Invoke.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Engine.Messaging;


namespace Engine.Messaging
{
  public class SignalHandlers<T> : ISignalHandlers where T : ISignal
  {
    private readonly List<object> m_handlers = new List<object>();

    public void Invoke( T signal )
    {
      // Iterating a copy lets callbacks add or remove handlers during dispatch; such changes apply
      // from the next Invoke. A callback that throws is logged and the rest still run.
      foreach(var handler in new List<object>( m_handlers )) {
        var typedHandler = handler as Action<T>;
        if( typedHandler == null ) {
          throw new NullReferenceException( "typedHandler" );
        }
        try {
          typedHandler.SafeInvoke( signal );
        } catch( Exception ex ) {
          Debug.LogException( ex );
        }
      }
    }

    public void Remove(Action<T> callback) {
      m_handlers.Remove(callback);
    }

    public void Add( Action<T> callback )
    {
      m_handlers.Add( callback );
    }
  }
}
