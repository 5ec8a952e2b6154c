using UnityEngine;
using System;
using System.Linq;


namespace Engine
{
  /// <summary>
  /// CameraBlender allows you to blend between cameras over time
  /// </summary>
  [ExecuteInEditMode]
  public class CameraBlender : CameraBase
  {
   #region Fields	   
    // The stack controls the blending
   
    BlendStack<CameraBase> m_blendStack = new BlendStack<CameraBase>();  // Blend timings / curves
    #endregion Fields

   #region Editor Variables	   
    [SerializeField]
    bool _debug;
   #endregion

   #region Unity Update Methods
    void OnGUI()
    {
      if(_debug) {
        // Debug overlay listing each stacked camera with its contribution, one row every 40
        // pixels.
        GUI.Box(new Rect(10, 10, 500, 400), "Active Cameras\n");	
        int nDrawn = 0;
				
        foreach(CameraBase cam in m_blendStack) {
          float contrib = m_blendStack.GetContribution(cam);
          GUI.Label(new Rect(10, 30 + nDrawn * 40, 400, 80), string.Concat(new string[] { cam.gameObject.name + ": " + contrib.ToString() }));	
          nDrawn++;
        }
      }
    }

    protected override void OnUpdate()
    {
      base.OnUpdate();
    }
   #endregion Unity Update

   #region Camera Interface Methods
    public CameraBase Top()
    {
      BlendStackEntry<CameraBase> entry = m_blendStack.Top();
      return entry == null ? null : entry.ActualObject;
    }

    /// <summary>
    /// The stack must update before contributions are read, because the update can change every
    /// weight. One entry returns that camera's POV directly. With an empty stack, the blender gets
    /// no children and the result is null.
    /// </summary>
    protected override POV CalculatePOV() 
    {
      // Update the Blend stack (may significantly change contribution weights)
      m_blendStack.Update(); 

      // If only one entry... make a quick return.
      if (m_blendStack.Count == 1) {
        // Best to calculate here because, we are inside another camera
        // whose POV we probably need this frame...
				return m_blendStack[0].POV;
      }
        
      // Cameras whose contribution is zero are skipped, so they are not updated this frame.
      CameraPOVBlender calculator = new CameraPOVBlender();

      // Blend between the cameras
      //Blend from top to bottom
      foreach(CameraBase cam in m_blendStack) {
        // How much influence on the end result
        float contribution = m_blendStack.GetContribution(cam);

        // Calculate the blend from this camera
        if(contribution > 0.0f) {
          // Evaluate
          cam.UpdateCamera();

          //Does NOT NECESSARY NEED TO OCCUR... Just needed to properly POV settings 
					//for the desired field of view for UpdateCamera
          cam.UpdateView();

          // Add child
          calculator.AddChild(cam, contribution);
        }				
      }
        
      // Done
      calculator.Evaluate();
      return calculator.POV;
    }
   #endregion Camera Interface Methods

   #region Methods

    /// <summary>
    /// After clearing, the next CalculatePOV has no entries and yields a null POV.
    /// </summary>
    public void Clear()
    {
      m_blendStack.Clear();
    }

    /// <summary>
    /// Validates the destination before touching the stack, so a null never gets pushed.
    /// </summary>
    public void Transition(CameraBase destination, IBlendFactor blend)
    {
      if(destination == null) {
        throw new ArgumentNullException("destination");
      }

      m_blendStack.Push(destination, blend, true);
    }

   #endregion Methods
  }
}
