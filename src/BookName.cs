/*
 * Writes one title onto the cover and spine TextMeshes at Start. The title comes from the assigned
 * BookNameList, or the first one found in the scene, through GetRandomNameWithoutRepeats. A fixed
 * name is used when there is no list.
 */
using UnityEngine;

public class BookName : MonoBehaviour
{
    [SerializeField]
    private BookNameList _names;
    [SerializeField]
    private TextMesh cover;
    [SerializeField]
    private TextMesh spine;

    private void SetName(string bookName)
    {
        cover.text = bookName;
        spine.text = bookName;

        // A literal backslash-n in a title becomes a line break on the cover and a space on the
        // spine, so "A\nB" shows two lines on the cover and "A B" on the spine.
        cover.text = cover.text.Replace("\\n", "\n");
        spine.text = spine.text.Replace("\\n", " ");
    }

    private void Start()
    {

        if (_names == null)
        {
            BookNameList BookObject = FindObjectOfType<BookNameList>();
            if (BookObject != null)
            {
                _names = BookObject;
                SetName(_names.GetRandomNameWithoutRepeats());
            }
            else
            {
                Debug.Log("Can't find list of names! Setting default name");
                SetName("Armabreaddon");
            }
        }
        else
        {
            SetName(_names.GetRandomNameWithoutRepeats());
        }

    }
}
