using System;

namespace Engine.Input
{
	/// <summary>
	/// Watches a device control and reports when its gesture starts and stops.
	/// </summary>
	public interface IGestureListener
	{
		event Action<InputGesture> Handlers;
		bool IsPerforming { get; }
	}

	/// <summary>
	/// One gesture of a context, with the handlers notified when it fires.
	/// </summary>
	public interface IGestureTracker<TGesture>
	{
		bool IsPerforming { get; }
		void AddHandler(Action<InputGesture, TGesture> handler);
		void AddHandler(Action<InputGesture, TGesture> handler, Func<bool> precondition);
		void RemoveHandler(Action<InputGesture, TGesture> handler);
	}

	/// <summary>
	/// A declared gesture, to which device listeners are attached.
	/// </summary>
	public interface IGestureDecleration
	{
		void AddTrigger(params IGestureListener[] triggers);
		void RemoveTrigger(IGestureListener trigger);
	}
}
