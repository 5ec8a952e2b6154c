/*
 * Example component: Awake fetches a TestContext from the required UserInputInterface, Start
 * declares a new one, and Update logs presses of A.
 */
using Engine.Input;
using Engine.Input.Devices;
using UnityEngine;

[RequireComponent(typeof(UserInputInterface))]
public class InputAPIExamples : MonoBehaviour
{
	public class TestContext : InputContext
	{
		public TestContext() : base()
		{
			AddCriteria(() => InputDevices.Keyboard.Key(KeyCode.Space).IsHeld);
		}
	}

	[SerializeField] private UserInputInterface _input;

	private TestContext _context;

	private void Start()
	{
		_context = new TestContext();
		_input.DeclareContext(_context);
	}


	private void Update()
	{
		// Keyboard falls back to a dummy device while the context is invalid, so presses of A are
		// ignored during that time.
		if (_context.Keyboard.Key(KeyCode.A).JustPressed)
		{
			Debug.Log("Someone pressed A!");
		}
	}

	private void Awake()
	{
		_input = GetComponent<UserInputInterface>();
		_context = _input.Context<TestContext>();
	}
}
