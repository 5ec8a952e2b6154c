using System.Collections.Generic;

/// <summary>
/// A command's parsed parameters by name. Reading one that was not given throws a
/// MissingParameterException.
/// </summary>
public class CommandParameters
{
	/// <summary>
	/// One parsed value, already converted to its defined type.
	/// </summary>
	public class Parameter
	{
		private readonly object m_value;

		public Parameter(object value)
		{
			m_value = value;
		}

		public T ValueAs<T>()
		{
			return (T)m_value;
		}
	}

	private readonly Dictionary<string, Parameter> m_parameters = new Dictionary<string, Parameter>();

	public Parameter this[string name]
	{
		get
		{
			Parameter parameter;
			if (!m_parameters.TryGetValue(name, out parameter))
				throw new MissingParameterException();
			return parameter;
		}
	}

	public bool Contains(string name)
	{
		return m_parameters.ContainsKey(name);
	}

	public T TryGet<T>(string name, T defaultValue)
	{
		return Contains(name) ? this[name].ValueAs<T>() : defaultValue;
	}

	public void Add(string name, object value)
	{
		m_parameters[name] = new Parameter(value);
	}
}
