/*
 * Exercises a BlendStack<float>. Start pushes 1 at full weight, and PushFloat pushes values with a
 * TimedBlendFactor built from the given duration. Update advances the stack each frame, and OnGUI
 * lists each entry with its contribution.
 */
using System.Text;
using Engine;
using UnityEngine;

public class TestBlendStack : MonoBehaviour
{
    [ExposedMethod("PushFloat")]
    public string TestPushFloat = "Push Float";

    private BlendStack<float> m_stack = new BlendStack<float>();

    public void PushFloat(float value, float duration)
    {
        m_stack.Push(value, new TimedBlendFactor(new BlendParams(duration)), false);
    }

    private void Start()
    {
        m_stack.Push(1, StaticBlendFactor.Full, false);
    }

    private void OnGUI()
    {
        GUILayout.BeginArea(new Rect(10f, 10f, 1000f, 600f));

        var sb = new StringBuilder();
        for (int i = 0; i < m_stack.Count; ++i)
        {
            float entry = m_stack[i];

            sb.AppendLine(entry + ": " + m_stack.GetContribution(entry));
        }

        GUILayout.Label(sb.ToString());

        GUILayout.EndArea();
    }

    private void Update()
    {
        m_stack.Update();
    }
}
