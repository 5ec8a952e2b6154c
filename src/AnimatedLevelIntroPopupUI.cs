/*
 * Restarts the Animator's intro state from its beginning and then shows the popup; Length reports
 * a serialized duration rather than the clip's length.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatedLevelIntroPopupUI : BaseLevelIntroPopupUI {
        [SerializeField] float _duration;
        public Animator Animator;
        public string PlayStateName = "Intro";
        public override float Length { get { return _duration; } }

        public override void Play() {
                Animator.Play("Intro", 0, 0f);
                gameObject.SetActive(true);
        }
}
