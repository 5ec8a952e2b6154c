/*
 * Plays the intro by starting the position, scale and rotation tweeners together, each from time
 * 0; Length comes from Duration, not from the tweens, so the two must be kept matched by hand.
 */
using UnityEngine;

public class LevelIntroPopupUI : BaseLevelIntroPopupUI {
        [SerializeField] PositionTweener _positionTweener;
        [SerializeField] ScaleTweener _scaleTweener;
        [SerializeField] RotateTweener _rotateTweener;
        [ExposedMethod("Play")]
        public string Test = "Test";
        public float Duration = 1f;
        public override float Length { get { return Duration; } }

        public override void Play() {
                _positionTweener.PlayTween(0f);
                _scaleTweener.PlayTween(0f);
                _rotateTweener.PlayTween(0f);
        }

        void Awake() {
                _positionTweener.Stop();
        }
}
