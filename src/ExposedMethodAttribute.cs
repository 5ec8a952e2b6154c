using UnityEngine;

/// <summary>
/// Shows a button in the inspector that calls the named method of the component.
/// </summary>
public class ExposedMethodAttribute : PropertyAttribute
{
    public readonly string MethodName;

    public ExposedMethodAttribute(string methodName)
    {
        MethodName = methodName;
    }
}
