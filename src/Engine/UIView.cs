namespace Engine
{
    using UnityEngine;

    /// <summary>
    /// Base class for Ui View
    /// </summary>
    public class UIView : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            
        }
 
    }

}
