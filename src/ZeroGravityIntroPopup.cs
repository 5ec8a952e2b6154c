/*
 * Extends the animated intro. Play fades the note backdrop, turns on a swipe effect and its
 * camera, and runs the base animation. After Length seconds it starts a coroutine that sweeps the
 * swipe from 1 to 0 and then switches both off.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ZeroGravityIntroPopup : AnimatedLevelIntroPopupUI {
        [SerializeField] RectTransform _popupTransform;
        [SerializeField] Graphic _backdropImage;
        [SerializeField] float _swipeDuration;
        [SerializeField] float _swipeDelay;
        public FullscreenScreenSwipePostEffect CameraSwipe;
        [ExposedMethod("Play")]
        public string TestPlay = "PlaySequence";
        
        public override void Play() {
                ZenriVik.LTGame.Instance.IntroUI.NoteBackdrop.LerpTo(0f, 2f);
                CameraSwipe.enabled = true;
                CameraSwipe.HorizontalSwipe = 1f;
                CameraSwipe.Camera.enabled = true;
                base.Play();
                // Invoke finds the method by name, so renaming PlaySwipe breaks this call.
                Invoke("PlaySwipe", Length);
        }
        
        public void PlaySwipe() {
                StartCoroutine(PlaySwipeRoutine(_swipeDuration));
        }

        IEnumerator PlaySwipeRoutine(float swipeDuration) {
                CameraSwipe.HorizontalSwipe = 1f;
                var time = 0f;
                while (time < swipeDuration) {
                        time += Time.deltaTime;
                        // With a 0.5-second swipe, 0.25 s in gives pct 0.5 and a swipe of 0.5; a
                        // zero duration skips the loop and jumps straight to 0.
                        var pct = Mathf.Clamp01((time/swipeDuration));
                        CameraSwipe.HorizontalSwipe = (1f - pct);
                        yield return null;
                }
                CameraSwipe.HorizontalSwipe = 0f;
                CameraSwipe.enabled = false;
                CameraSwipe.Camera.enabled = false;
        }
}
