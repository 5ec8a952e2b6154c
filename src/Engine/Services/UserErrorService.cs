/*
 * Routes reported errors to listeners keyed by the error type: AddListener creates one handler per
 * type on first registration and appends further delegates to its event, and Report looks up the
 * handler for T and invokes every subscribed delegate with the error. Lookup uses the compile-time
 * type argument, so reporting a subclass through a base-typed T reaches only the base type's
 * listeners.
 */
using System;
using System.Collections.Generic;
using Engine.Services;

namespace Engine.Services
{
	public partial class UserErrorService : IService, IGameService, IErrorService
	{
		public class ErrorCallback<T>
			where T : IError
		{
			public ErrorCallback(Action<T> onError)
			{
				OnError = onError;
			}
			public event Action<T> OnError;

			public void Invoke(T error)
			{
				if (OnError != null)
					OnError(error);
			}
		}

		protected interface IErrorHandler<T> : IErrorHandler
	      where T : IError
		{
			ErrorCallback<T> Callback
			{
				get;
			}
			void AddListener(Action<T> onError);
			void RemoveListener(Action<T> onError);

		}
		private class ErrorHandler<TError> : IErrorHandler, IErrorHandler<TError> where TError : IError
		{
			public ErrorHandler(Action<TError> callback)
			{
				m_callback = new ErrorCallback<TError>(callback);
			}

			private ErrorCallback<TError> m_callback;
			public ErrorCallback<TError> Callback
			{
				get { return m_callback; }
			}

			public void Handle(TError error)
			{
				if (m_callback != null)
					m_callback.Invoke(error);
			}

			public void AddListener(Action<TError> onError)
			{
				m_callback.OnError += onError;
			}

			public void RemoveListener(Action<TError> onError)
			{
				m_callback.OnError -= onError;
			}
		}

		Dictionary<Type, IErrorHandler> m_listenersByType = new Dictionary<Type, IErrorHandler>();
		List<IError> m_activeErrors = new List<IError>();
	
		public void Report<T>(T error)
			where T : IError
		{
			error.Resolved += (error1) => m_activeErrors.Remove(error);
			IErrorHandler handler;
			if (m_listenersByType.TryGetValue(typeof(T), out handler))
			{
				IErrorHandler temp = null;
				if (m_listenersByType.TryGetValue(typeof(T), out temp))
				{
					// Entries added by AddListener are ErrorHandler<T> stored under typeof(T), so
					// the cast matches; when no listener was ever added for T, Report does nothing
					// with the error.
					var callback = m_listenersByType[typeof(T)] as ErrorHandler<T>;
					if (callback != null)
						callback.Handle(error);
				}
			}
		}

		public void AddListener<T>(Action<T> onError)
			where T : IError
		{
			if (!m_listenersByType.ContainsKey(typeof(T)))
			{
				m_listenersByType.Add(typeof(T), new ErrorHandler<T>(onError));
			}
			else
			{
				var callback = m_listenersByType[typeof(T)] as ErrorHandler<T>;
				if (callback != null)
					callback.AddListener(onError);
			}
		}

		/// <summary>
		/// Removing the last delegate leaves the handler in the dictionary with an empty event;
		/// ErrorCallback.Invoke checks for null, so later reports for that type do nothing.
		/// </summary>
		public void RemoveListener<T>(Action<T> onError)
			where T : IError
		{
			IErrorHandler temp = null;
			if (m_listenersByType.TryGetValue(typeof(T), out temp))
			{
				var callback = m_listenersByType[typeof(T)] as ErrorHandler<T>;
				if (callback != null)
					callback.RemoveListener(onError);
			}
		}
	}

}
