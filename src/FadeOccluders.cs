/*
 * Fades scenery based on where the bread sits on screen. After each level load it puts an
 * OccludableObject on every non-static renderer. Each frame it sets the opacity of the visible
 * ones from how far the collider bounds point nearest the bread lies horizontally from the
 * viewport center.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Core;
using ZenriVik;
using UnityEngine;

[Obsolete]
public class FadeOccluders : MonoBehaviour
{
    public FloatRange OpacityRange;
    public Shader TransparencyShader;
    public BreadControl Bread;
    public GameObject DebugGo;

    List<OccludableObject> m_allOccludableObjects
        = new List<OccludableObject>();

    [ExposedMethod("RefreshRenderers")]
    public string TestRefresh = "Refresh";

    public float FullDistance = 0.5f;

    void Awake()
    {
        LTGame.Events.AddListener(GameEvents.LevelLoaded, OnLevelLoaded);
    }

    void OnLevelLoaded(GameEvents id, Dictionary<string, object> parameters)
    {
        RefreshRenderers();
    }

    private void RefreshRenderers()
    {
        m_allOccludableObjects.Clear();
        Renderer[] renderers = FindObjectsOfType<Renderer>();

        foreach (var rend in renderers.Where(x => x.gameObject.isStatic == false))
        {
            OccludableObject occludObj = rend.AddComponent<OccludableObject>();
            occludObj.TransparentShader = TransparencyShader;
            m_allOccludableObjects.Add(occludObj);
        }
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Rigidbody bread = Bread.Model.RootRigidbody;

        var visibleObjects = m_allOccludableObjects
            .FindAll(o => o != null && o.Renderer.isVisible);

        foreach (var container in visibleObjects)
        {
            OccludableObject recipient = container.GetComponent<OccludableObject>();

            if (recipient == null)
            {
                // Falls back to an OccludableObject on a parent. The collider search then checks
                // the object and its children, and objects with no collider in either place are
                // skipped.
                recipient = container.GetComponentInParent<OccludableObject>();
            }

            if (recipient != null)
            {
                Collider collider = recipient.GetComponent<Collider>();

                if (collider == null)
                {
                    collider = recipient.GetComponentInChildren<Collider>();
                }

                if (collider == null)
                {
                    continue;
                }

                float nearness = 1f;

                float delta = 1f;

                var closestPoint = collider.ClosestPointOnBounds(bread.position);

                // With FullDistance 0.5 the divisor is 0.25: viewport x 0.5 gives 0, x 0.6 gives
                // 0.4, x 0.3 gives 0.8, and anything 0.25 or more from the center clamps to 1.
                nearness = ((float)Mathf.Clamp01(Mathf.Abs(Camera.main.WorldToViewportPoint(closestPoint).x)) - 0.5f) / (FullDistance / 2f);

                nearness = Mathf.Clamp01(Mathf.Abs(nearness));

                delta = nearness;

                if (DebugGo != null && DebugGo == container.gameObject)
                {
                    Debug.Log(nearness);
                }

                recipient.Opacity = Mathf.Lerp(OpacityRange.Start, OpacityRange.End, delta);
                // Opacity runs from OpacityRange.Start at the center to End at full distance, and
                // the object counts as occluded until nearness reaches 1.
                recipient.IsOccluded = delta < 1f;
            }
        }
    }
}
