/*
 * Each frame, casts a ray from the Viewer through the Target's screen point and marks every
 * OccludableObject hit in front of the Target as occluded.
 */
using UnityEngine;

  public class AlphaOccluders : MonoBehaviour
  {
   #region Fields

    public Camera Viewer;
    public Collider Target;

   #endregion Fields

   #region Inquiry

    public Rect BoundsToScreenRect(Bounds bounds)
    {		
      // Get mins and maxes.
      var min = Camera.main.WorldToScreenPoint(new Vector3(bounds.min.x, bounds.max.y, 0));
      // The y values are swapped and then flipped against Screen.height, giving a rect whose
      // origin is at the top left of the screen.
      var max = Camera.main.WorldToScreenPoint(new Vector3(bounds.max.x, bounds.min.y, 0));
      return new Rect(min.x, Screen.height - min.y, max.x - min.x, min.y - max.y);		
    }	

   #endregion

   #region Unity Methods

    void Update()
    {
      if(Viewer == null || Target == null) {
        return;
      }

      Ray ray = Viewer.ScreenPointToRay(Viewer.WorldToScreenPoint(Target.transform.position));
      // The length is limited to the viewer-to-target distance, so objects beyond the target are
      // not hit.
      var hits = Physics.RaycastAll(ray, (Vector3.Distance(Target.transform.position, Viewer.transform.position)));
      foreach (var item in hits) {
        OccludableObject o = item.collider.GetComponent<OccludableObject>();
        if (o != null) {
          // This only sets the flag and does not clear it.
          o.IsOccluded = true;						
        }
      }
    }
		
   #endregion Unity Update Methods
  }
