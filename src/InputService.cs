using Engine.Services;
using UnityEngine;

public class InputService : MonoBehaviour, IInputService
{
	// Update is called once per frame
	void Update ()
	{
        // Devices are sampled first, then gestures, so recognisers see the current frame's input.
        foreach (var device in Engine.Input.InputDevices.All)
            device.Sample();

        //IMPORTANT: need to do this here because we want it to sample everthing before the recognisers recieve the inout frame...
        GestureEngine.Update();
	}
}
