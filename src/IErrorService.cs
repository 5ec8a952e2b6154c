using System;

/// <summary>
/// Takes the errors reported and passes each to the listeners of its type.
/// </summary>
public interface IErrorService : IGameService
{
    void Report<T>(T error) where T : IError;

    void AddListener<T>(Action<T> onError) where T : IError;

    void RemoveListener<T>(Action<T> onError) where T : IError;
}
