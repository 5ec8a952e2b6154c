/// <summary>
/// The result of ConsoleCommand.Execute: its type and the command's message.
/// </summary>
public class ConsoleCommandResult
{
	public readonly ConsoleCommandResultTypes Type;
	public readonly string Message;

	public ConsoleCommandResult(ConsoleCommandResultTypes type, string message = "")
	{
		Type = type;
		Message = message;
	}

	public static ConsoleCommandResult Succeed(string message)
	{
		return new ConsoleCommandResult(ConsoleCommandResultTypes.Succeeded, message);
	}

	public static ConsoleCommandResult Fail(string message)
	{
		return new ConsoleCommandResult(ConsoleCommandResultTypes.Failed, message);
	}
}
