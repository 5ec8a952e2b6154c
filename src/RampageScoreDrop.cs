using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The points a hit scores in a rampage, thrown up from where it happened and gone after a while.
/// </summary>
public class RampageScoreDrop : MonoBehaviour
{
    [SerializeField]
    private Text _text;
    [SerializeField]
    private float _speed = 2f;
    [SerializeField]
    private float _lifetime = 1.5f;

    private Vector3 m_velocity;

    public int Score
    {
        set { _text.text = "+" + value; }
    }

    public void Propell(Vector3 direction)
    {
        m_velocity = direction.normalized * _speed;
        Destroy(gameObject, _lifetime);
    }

    protected void Update()
    {
        transform.position += m_velocity * Time.deltaTime;
    }
}
