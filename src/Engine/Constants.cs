/*
 * Static fields holding Unity's zero and one vectors and the identity quaternion, grouped by type
 * so they read as Constants.Vector3.Zero.
 */
using UnityEngine;

namespace Engine {

    public static class Constants 
    {

        public static class Vector3
        {
            /// <summary>
            /// The nested class names hide Unity's types here, so those types are written in full.
            /// </summary>
            public static UnityEngine.Vector3 Zero = UnityEngine.Vector3.zero;
            public static UnityEngine.Vector3 One = UnityEngine.Vector3.one;
        }

        public static class Vector2
        {
            public static UnityEngine.Vector2 Zero = UnityEngine.Vector2.zero;
        }

        public static class Quaternion
        {
            public static UnityEngine.Quaternion Identity = UnityEngine.Quaternion.identity;
        }

    }
}
