/*
 * Base for console commands: a subclass registers positional arguments and named options through
 * DefineArg and DefineOption, which store them in its own parameter parser, and implements
 * Process. Execute runs the raw tokens through that parser, hands the parsed parameters to
 * Process, and turns the returned Output into a ConsoleCommandResult.
 */
using System.Collections.Generic;

public abstract class ConsoleCommand
{
	private CommandParameterParser m_parameterParser = new CommandParameterParser();

	protected abstract Output Process(CommandParameters parameters);

	/// <summary>
	/// Gets the help string for this command. If it is empty, the command will not be shown as a hint.
	/// </summary>
	public virtual string HelpString { get { return string.Empty; } }

	public class Output
	{
		public bool Succeeded;
		public string Message = string.Empty;

		public Output(bool result)
		{
			Succeeded = result;
		}

		public Output(bool result, string message)
			: this(result)
		{
			Message = message;
		}

		public static Output Fail()
		{
			return new Output(false);
		}

		public static Output Fail(string message)
		{
			return new Output(false, message);
		}

		public static Output Succeed()
		{
			return new Output(true);
		}

		public static Output Succeed(string message)
		{
			return new Output(true, message);
		}

		public static Output SucceedFormatted(string message, params object[] formatParams)
		{
			return new Output(true, string.Format(message, formatParams));
		}
	}

	/// <summary>
	/// A false Parse yields InvalidParameters without calling Process; a MissingParameterException
	/// thrown from parsing or from Process yields MissingParameters, while any other exception
	/// escapes to the caller.
	/// </summary>
	public ConsoleCommandResult Execute(List<string> rawParameters)
	{
		CommandParameters processedParameters = null;

		try
		{
			if (m_parameterParser.Parse(rawParameters, out processedParameters))
			{
				var outVal = Process(processedParameters);
				if (outVal.Succeeded)
					return ConsoleCommandResult.Succeed(outVal.Message);
				else
					return ConsoleCommandResult.Fail(outVal.Message);
			}
			else
				return new ConsoleCommandResult(ConsoleCommandResultTypes.InvalidParameters);
		}
		catch (MissingParameterException)
		{
			return new ConsoleCommandResult(ConsoleCommandResultTypes.MissingParameters);
		}
	}

	/// <summary>
	/// The Type given to the parser comes from T, so DefineArg&lt;int&gt;(0, "count") registers an
	/// int argument at position 0.
	/// </summary>
	protected void DefineArg<T>(int index, string identifier, bool mandatory = false)
	{
		m_parameterParser.DefineArg(index, identifier, typeof(T), mandatory);
	}

	protected void DefineOption<T>(string identifier, bool mandatory = false)
	{
		m_parameterParser.DefineOption(identifier, typeof(T), mandatory);
	}
}
