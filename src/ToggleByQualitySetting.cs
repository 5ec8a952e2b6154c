/*
 * Every frame, enables the listed behaviours and activates the listed objects only while the
 * current quality level's name is in SupportedQuality, and otherwise turns them off.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToggleByQualitySetting : MonoBehaviour
{
    [HideInInspector]
    public List<string> SupportedQuality;
    public List<Behaviour> _components;
    public List<GameObject> _GOs;

    private void Awake()
    {
        // Drops behaviours that are disabled at startup, so Update never switches them on; null
        // entries stay in the list and are skipped later.
        _components.RemoveAll(behaviour => behaviour != null && !behaviour.enabled);
    }

    private void Update()
    {
        int qualityIndex = QualitySettings.GetQualityLevel();
        string qualityName = QualitySettings.names[qualityIndex];
        bool shouldEnable = SupportedQuality.Contains(qualityName);
        foreach (Behaviour behaviour in _components)
        {
            if (behaviour != null)
            {
                behaviour.enabled = shouldEnable;
            }
        }
        foreach (GameObject go in _GOs)
        {
            if (go != null)
            {
                go.SetActive(shouldEnable);
            }
        }
    }
}
