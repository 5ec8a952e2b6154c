using UnityEngine;

/// <summary>
/// Constrains a game object's transform in the editor so that the state is the same in the editor as it is at runtime.
/// Greate for when you want to preview animations in the editor but ignore them at runtime.
/// </summary>
[ExecuteInEditMode]
public class ConstrainInEditMode : MonoBehaviour
{
	public bool Position = true;
	public bool Rotation = true;
	public bool Scale = true;

	private Vector3 m_constrainedPosition;
	private Quaternion m_constrainedRotation;
	private Vector3 m_constrainedScale;

	private void Update()
	{
		// Only in the edit-mode editor: the transform snaps back every frame, so previewed
		// animation leaves no lasting change.
		if(Application.isEditor && !Application.isPlaying)
		{
			if(Position)
				transform.localPosition = m_constrainedPosition;
			if(Rotation)
				transform.localRotation = m_constrainedRotation;
			if(Scale)
				transform.localScale = m_constrainedScale;
		}
	}

    /// <summary>
    /// The captured pose is whatever the transform holds on enable in edit mode; in play mode
    /// nothing is captured.
    /// </summary>
    private void OnEnable()
    {
		if(Application.isEditor && !Application.isPlaying)
		{
			if(Position)
				m_constrainedPosition = transform.localPosition;
			if(Rotation)
				m_constrainedRotation = transform.localRotation;
			if(Scale)
				m_constrainedScale = transform.localScale;
		}		
    }
}
