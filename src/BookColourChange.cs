using UnityEngine;

public class BookColourChange : MonoBehaviour 
{
    [SerializeField]
    private Color[] _bookCol;

	private Mesh bookMesh; //Mesh of cover and faces
	private Color[] bookColours; //Array of colours
	private Color[] origBookColours; //Original colours

	// Use this for initialization
	void Start () 
	{
        bookMesh = GetComponent<MeshFilter>().mesh; //Assign book mesh
        origBookColours = bookMesh.colors; //Store original vertex colours in array
        Recolor();
	}

	private void Recolor()
	{
		// The upper bound is exclusive, so every entry can be picked. An empty array throws.
		Color temp = _bookCol[Random.Range(0, _bookCol.Length)];

		// This assigns the same array, not a copy, so the original colours are overwritten.
		// Recolouring a second time would multiply on top of the first.
		bookColours = origBookColours;
        for (int i = 0; i < bookMesh.vertexCount; i++)
        {
			// Black vertices become white and are not tinted; all other vertices are multiplied by
			// the picked colour.
			bookColours[i] = bookColours[i] == Color.black? Color.white : bookColours[i] * temp; //Multiply vertex colours by main colour
        }
        bookMesh.colors = bookColours; //Spray on the new colours
    }
}
