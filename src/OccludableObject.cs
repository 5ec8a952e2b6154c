/*
 * Swaps a renderer between its original materials and occluded copies whose alpha follows Opacity.
 * Awake caches the renderer and its materials, so TransparentShader must be set after Awake.
 * Update writes Opacity into the copies and reassigns the chosen array every frame.
 */
using UnityEngine;
using System.Collections;

public class OccludableObject : MonoBehaviour {

    public Material[] OccludedMaterials;
    public bool m_isOccluded;

    private Material[] m_defaultMaterials;
    private Renderer m_renderer;
    private Color m_originalColor;
    private Material m_transparentMaterial;
    public float Opacity = 0.5f;

    public Renderer Renderer {
        get { return m_renderer; }
    }

    public bool IsOccluded {
        get { return m_isOccluded; }
        set {
            if (m_isOccluded != value) {
                m_isOccluded = value;
            }
        }
    }

    public Shader TransparentShader {
        set {
            // Clones each current material with the given shader, one per renderer slot, so the
            // occluded array lines up with the defaults.
            OccludedMaterials = new Material[m_renderer.materials.Length];
            for (int i = 0; i < m_renderer.materials.Length; ++i) {
                var original = m_renderer.materials[i];
                Material clone = Material.Instantiate(original);
                clone.shader = value;
                OccludedMaterials[i] = clone;
            }
        }
    }

    private void Awake() {
        m_renderer = GetComponent<Renderer>();
        m_defaultMaterials = m_renderer.materials;
    }

    private void RestoreOpacity() {
        StopCoroutine("RestoreOpacityRoutine");
        StartCoroutine(RestoreOpacityRoutine(0.5f));
    }

    private IEnumerator RestoreOpacityRoutine(float desiredOpacity) {
        // Waits one second before fading, then sets IsOccluded false once Opacity reaches the
        // target.
        yield return new WaitForSeconds(1.0f);
        while (Opacity != desiredOpacity) {
            // Eases by a fraction of the gap each frame: at 60 fps each step covers 1/600 of the
            // remaining difference.
            Opacity = Mathf.Lerp(Opacity, desiredOpacity, Time.deltaTime / 10.0f);
            yield return null;
        }
        m_isOccluded = false;
    }

    private void Update() {
        if(IsOccluded) {
            foreach (Material material in OccludedMaterials) {
                Color col = material.color;
                col.a = Opacity;
                material.color = col;
            }
        }
        // Assigned every frame, so clearing IsOccluded restores the cached defaults on the next
        // Update.
        m_renderer.materials = IsOccluded ? OccludedMaterials : m_defaultMaterials;
    }
}
