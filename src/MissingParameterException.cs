/*
 * Caught by ConsoleCommand.Execute, which returns a MissingParameters result instead of
 * propagating it.
 */
using UnityEngine;

public class MissingParameterException : UnityException
{
}
