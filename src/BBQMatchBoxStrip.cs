/*
 * Marker component with no members. A BBQMatch lights itself when it touches one.
 */
using UnityEngine;

public class BBQMatchBoxStrip : MonoBehaviour 
{
}
