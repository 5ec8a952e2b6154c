using System.Collections.Generic;
using UnityEngine;

namespace Engine
{   
  /// <summary>
  /// Calculates a POV from various POV camera operators
  /// </summary>
  public class CameraPOVBlender
  {
    /// <summary>
    /// Internal use only...
    /// </summary>
    private class Entry
    {
			///<summary>
			/// The camera we are evaluating
			/// </summary>
      public CameraBase Camera;

			/// <summary>
			/// The influence we have on the whole
			/// </summary>
      public float Weight;
    }

   #region Fields

		///<summary>
		/// Children Operators
		/// </summary>
    private List<Entry> Children = new List<Entry>();

   #region Public Properties

    /// <summary>
    /// The calculated POV
    /// </summary>
    public POV POV { get; private set; }
   #endregion Public Properties
   #endregion Fields

   #region Methods

    /// <summary>
    /// Add a child camera operator to the POV builder
    /// </summary>
    /// <param name="_camera">Camera.</param>
    /// <param name="_blendWeight">Blend weight.</param>
    public void AddChild(CameraBase _camera, float _blendWeight)
    {
      Entry entry = new Entry();
      entry.Camera = _camera;
      entry.Weight = _blendWeight;
      Children.Add(entry);
    }

    /// <summary>
    /// Evaluates the POV
    /// </summary>
    public void Evaluate()
    {
      //Initial POV camera (SHOULD HAVE ONLY 1 CHILD... Tail of the list?)      
      if(Children.Count == 0) {
        // With no children, POV keeps its previous value, which is null on a fresh blender.
        return;
      }

      // First op
      Entry first = Children[Children.Count - 1];
      // The last child is the base layer, and blending walks back to index 0. For children [A
      // w=0.3, B w=1], the result is Blend(B, A, 0.3), 30% toward A. The last child's own weight
      // is never used.
      POV first_POV = first.Camera.POV;
      // With a single child, this is that camera's own POV instance, returned unchanged.
      POV current_POV = first_POV;
     
      for(int i = Children.Count - 2; i >= 0; --i) {
        Entry entry = Children[i];
        POV entry_POV = entry.Camera.POV;
        current_POV = POV.Blend(current_POV, entry_POV, entry.Weight);
      }

      POV = current_POV;
    }
   #endregion Methods
  }
}
