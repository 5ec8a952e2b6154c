using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Turns a command's raw words into CommandParameters: positional arguments by index and options
/// written "-name value", each converted to its defined type.
/// </summary>
public class CommandParameterParser
{
	private class Definition
	{
		public string Identifier;
		public Type Type;
		public bool Mandatory;
	}

	private readonly SortedDictionary<int, Definition> m_args = new SortedDictionary<int, Definition>();
	private readonly Dictionary<string, Definition> m_options = new Dictionary<string, Definition>();

	public void DefineArg(int index, string identifier, Type type, bool mandatory)
	{
		m_args[index] = new Definition { Identifier = identifier, Type = type, Mandatory = mandatory };
	}

	public void DefineOption(string identifier, Type type, bool mandatory)
	{
		m_options[identifier] = new Definition { Identifier = identifier, Type = type, Mandatory = mandatory };
	}

	/// <summary>
	/// False when a value does not convert to its type; a mandatory argument or option not given
	/// throws a MissingParameterException.
	/// </summary>
	public bool Parse(List<string> raw, out CommandParameters parameters)
	{
		parameters = new CommandParameters();
		var positional = new List<string>();
		for (int i = 0; i < raw.Count; ++i)
		{
			Definition option;
			if (raw[i].StartsWith("-") && m_options.TryGetValue(raw[i].Substring(1), out option))
			{
				if (++i == raw.Count)
					throw new MissingParameterException();
				if (!TryAdd(parameters, option, raw[i]))
					return false;
			}
			else
				positional.Add(raw[i]);
		}

		foreach (var arg in m_args)
		{
			if (arg.Key < positional.Count)
			{
				if (!TryAdd(parameters, arg.Value, positional[arg.Key]))
					return false;
			}
			else if (arg.Value.Mandatory)
				throw new MissingParameterException();
		}

		foreach (var option in m_options.Values)
		{
			if (option.Mandatory && !parameters.Contains(option.Identifier))
				throw new MissingParameterException();
		}

		return true;
	}

	private static bool TryAdd(CommandParameters parameters, Definition definition, string value)
	{
		try
		{
			parameters.Add(definition.Identifier, Convert.ChangeType(value, definition.Type, CultureInfo.InvariantCulture));
			return true;
		}
		catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
		{
			return false;
		}
	}
}
