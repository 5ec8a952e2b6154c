/*
 * Contract each settings tab fills in: its first and last navigable controls and its display name.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class SettingsScreenTab : MonoBehaviour{
        public abstract Selectable FirstSelectable { get; }
        public abstract Selectable LastSelectable { get; }
        public abstract string TabName { get; }
}
