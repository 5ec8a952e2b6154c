/*
 * Contract for level intro popups: Play starts one, and Length gives its running time in seconds.
 */
using UnityEngine;

public abstract class BaseLevelIntroPopupUI : MonoBehaviour {
        public abstract float Length { get; }
        public abstract void Play();
}
