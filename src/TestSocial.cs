using UnityEngine;

public class TestSocial : MonoBehaviour 
{
  // Use this for initialization
  private void Start ()
  {
  }
  
  // Update is called once per frame
  private void Update () 
  {
    // GetKeyDown fires only on the press frame, so holding T shares once.
    if (Input.GetKeyDown(KeyCode.T))
    {
      TwitterService.Share(@"Testing is sharing. ");
    }
  }
}
