/// <summary>
/// How a console command's run ended.
/// </summary>
public enum ConsoleCommandResultTypes
{
	Succeeded,
	Failed,
	InvalidParameters,
	MissingParameters,
}
