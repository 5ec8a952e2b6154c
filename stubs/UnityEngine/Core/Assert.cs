// Part of the stand-in for Unity's scripting API: UnityEngine.Assertions.Assert.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsNotNull(object value, string message = null)
        {
            if (value == null || (value is Object && !(Object)value)) Debug.LogError("Assertion failed: " + message);
        }
    }
}
