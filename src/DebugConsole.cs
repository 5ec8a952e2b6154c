using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Input;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game debug console. Its key opens and closes it; while open, it holds the UI selection,
/// the typed line gathers from Input.inputString, and the DebugConsoleInputContext's Submit runs
/// the named command with the rest of the line as its arguments. The line and the results show in
/// the log text and are logged.
/// </summary>
public class DebugConsole : MonoBehaviour
{
	private const int c_logLines = 10;

	public KeyCode ToggleKey = KeyCode.BackQuote;
	public Text LogText;

	private readonly Dictionary<string, ConsoleCommand> m_commands = new Dictionary<string, ConsoleCommand>(StringComparer.OrdinalIgnoreCase);
	private readonly List<string> m_log = new List<string>();
	private DebugConsoleInputContext m_input;
	private string m_line = string.Empty;
	private bool m_open;
	private GameObject m_selection;

	public void AddCommand(string name, ConsoleCommand command)
	{
		m_commands[name] = command;
	}

	protected void Start()
	{
		m_input = new DebugConsoleInputContext(null, () => m_open);
		Game.User[0].Input.DeclareContext(m_input);
		Game.Context.Add(m_input);
		m_input.ListenForGesture(DebugConsoleInputContext.Actions.Submit, OnSubmit);
		Show();
	}

	protected void OnDestroy()
	{
		if (m_input != null)
		{
			m_input.ClearBindings();
			Game.Context.Remove(m_input);
		}
	}

	protected void Update()
	{
		if (Input.GetKeyDown(ToggleKey))
		{
			m_open = !m_open;
			// While open, the console holds the UI selection, as a selected input field would, so
			// its Return clicks no button; closing gives the selection back.
			var events = UnityEngine.EventSystems.EventSystem.current;
			if (events != null)
			{
				if (m_open)
					m_selection = events.currentSelectedGameObject;
				events.SetSelectedGameObject(m_open ? null : m_selection);
			}
		}
		else if (m_open)
		{
			foreach (char c in Input.inputString)
			{
				if (c == '\b')
					m_line = m_line.Substring(0, Math.Max(0, m_line.Length - 1));
				else if (c != '\n' && c != '\r')
					m_line += c;
			}
		}

		Show();
	}

	private void OnSubmit(InputGesture gesture, DebugConsoleInputContext.Actions action)
	{
		if (!gesture.IsPerforming)
			return;

		string line = m_line;
		m_line = string.Empty;
		var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
		if (words.Count == 0)
			return;

		string name = words[0];
		words.RemoveAt(0);
		ConsoleCommand command;
		Log("> " + line);
		if (!m_commands.TryGetValue(name, out command))
		{
			Log("Unknown command " + name);
			return;
		}

		var result = command.Execute(words);
		switch (result.Type)
		{
			case ConsoleCommandResultTypes.Succeeded:
				Log(result.Message.Length > 0 ? result.Message : "Done");
				break;
			case ConsoleCommandResultTypes.Failed:
				Log("Failed: " + result.Message);
				break;
			case ConsoleCommandResultTypes.InvalidParameters:
				Log("Invalid parameters for " + name);
				break;
			case ConsoleCommandResultTypes.MissingParameters:
				Log("Missing parameters for " + name);
				break;
		}
	}

	private void Log(string text)
	{
		UnityEngine.Debug.Log(text);
		m_log.Add(text);
		if (m_log.Count > c_logLines)
			m_log.RemoveAt(0);
	}

	private void Show()
	{
		LogText.enabled = m_open;
		LogText.text = string.Join("\n", m_log.Concat(new[] { "> " + m_line }));
	}
}
