using System;

/// <summary>
/// An error the user is told about, until it is resolved.
/// </summary>
public interface IError
{
    event Action<IError> Resolved;
}
