/*
 * Dispatches signals to two kinds of listeners: generic ones stored as predicate and action pairs,
 * and typed ones grouped per signal type in SignalHandlers<T>. Broadcast first runs each generic
 * listener whose predicate accepts the signal, then the typed handlers registered under the exact
 * static type T. Generic listeners are removed with the handle returned when they were added;
 * typed listeners are removed by passing the same delegate back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Engine.Messaging;


public class SignalHandling
{

  public SignalHandling() { }

  public void ListenForSignals(Action<ISignal> listener, out object deletionHandle) {
    // The predicate accepts every signal, so this listener sees all broadcasts.
    KeyValuePair<Predicate<ISignal>, Action<ISignal>> signalHandler = new KeyValuePair<Predicate<ISignal>,Action<ISignal>>(
      (ISignal signal) => { return true;} // ignore signal
      , listener );
    this.m_genericSignalHandlers.Add(signalHandler);
    // The handle is the pair boxed as object; StopListeningForSignals matches it by value
    // equality, comparing both delegates.
    deletionHandle = signalHandler;
  }

  public void ListenForSignals(Predicate<ISignal> conditions, Action<ISignal> listener, out object deletionHandle)
  {
    KeyValuePair<Predicate<ISignal>, Action<ISignal>> signalHandler = new KeyValuePair<Predicate<ISignal>, Action<ISignal>>(
      conditions, listener );
    this.m_genericSignalHandlers.Add(signalHandler);
    deletionHandle = signalHandler;
  }

  public void StopListeningForSignals(object deletionHandle)
  {
    if (deletionHandle == null) {
      Debug.LogWarning("Trying to remove signal listener but deletion handle is not valid (null)");
      return;
    }

    if (!(deletionHandle is KeyValuePair<Predicate<ISignal>, Action<ISignal>>)) {
      Debug.LogWarning("Trying to remove signal listener but deletion handle is not valid (wrong type)");
      return;
    }
    else {
      // List.Remove drops only the first equal pair, so a pair registered twice needs two
      // removals.
      if (!this.m_genericSignalHandlers.Remove((KeyValuePair<Predicate<ISignal>, Action<ISignal>>)deletionHandle)) {
        Debug.LogWarning("Trying to remove signal listener but deletion handle is not valid (inexistant)");
        return;
      }
    }
  }

  public void UnListenForSignal<T>(Action<T> listener) where T : ISignal { 

    ISignalHandlers handlers;
    // An unknown type, or a listener that was never added, is ignored without a warning.
    if( this.m_signalHandlersByType.TryGetValue( typeof( T ), out handlers ) ) {
      SignalHandlers<T> typedHandlers = handlers as SignalHandlers<T>;
        if (typedHandlers != null)
        {
            typedHandlers.Remove(listener);
        }
    }
  }

  public void ListenForSignal<T>( Action<T> listener ) where T : ISignal {
    ISignalHandlers handlers;
    SignalHandlers<T> typedHandlers;
    if( this.m_signalHandlersByType.TryGetValue( typeof( T ), out handlers ) ) {
      typedHandlers = handlers as SignalHandlers<T>;
      if( typedHandlers == null ) {
        throw new NullReferenceException( "typedHandlers" );
      }
    } else {
      // The handler group for T is created on first registration and stays in the dictionary
      // afterwards, even once empty.
      typedHandlers = new SignalHandlers<T>();
      this.m_signalHandlersByType.Add( typeof( T ), typedHandlers );
    }
    typedHandlers.Add( listener );
  }

  public void Broadcast<T>( T signal ) where T : ISignal
  {
    // The snapshot lets listeners add or remove generic handlers during the broadcast; a null
    // predicate skips the entry, and any exception is logged so later listeners still run.
    var typeLess = new List<KeyValuePair<Predicate<ISignal>, Action<ISignal>>>(this.m_genericSignalHandlers);
    foreach (var genericSignalHandler in typeLess)
    {
      try
      {
        if (genericSignalHandler.Key != null && genericSignalHandler.Key(signal))
        {
          genericSignalHandler.Value.SafeInvoke(signal);
        }
      }
      catch (Exception ex)
      {
        Debug.LogException(ex);
      }
    }

    

    ISignalHandlers handlers;
    // Lookup uses typeof(T), so Broadcast<ISignal>(s) does not reach handlers registered for the
    // concrete type of s.
    if( this.m_signalHandlersByType.TryGetValue( typeof( T ), out handlers ) ) {
      SignalHandlers<T> typedHandlers = handlers as SignalHandlers<T>;
      if( typedHandlers != null ) {
        typedHandlers.Invoke( signal );   
      }
    }
  }
  private Dictionary<Type, ISignalHandlers> m_signalHandlersByType =
    new Dictionary<Type, ISignalHandlers>();

  private List<KeyValuePair<Predicate<ISignal>, Action<ISignal>>> m_genericSignalHandlers =
    new List<KeyValuePair<Predicate<ISignal>, Action<ISignal>>>();
}
