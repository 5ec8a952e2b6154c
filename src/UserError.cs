/*
 * Error that Resolve marks resolved and announces through Resolved; each call raises the event
 * again.
 */
using System;


public abstract class UserError : IError
{
	protected UserError()
	{
	}

	public event Action<IError> Resolved;

	private bool m_isResolved = false;
	public bool IsResolved
	{
		get { return m_isResolved; }
	}

	public void Resolve()
	{
		m_isResolved = true;

		if (Resolved != null)
			Resolved(this);
	}
}
