/*
 * Steps a slider up or down by a fixed amount from side buttons and swaps the buttons' sprites
 * between highlighted and default by hand.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderButtons : MonoBehaviour 
{
        [SerializeField] private Slider _slider;
        [SerializeField] private Button _leftButton;
        [SerializeField] private Button _rightButton;

        private Sprite _leftDefaultSprite;
        private Sprite _rightDefaultSprite;
        
        [SerializeField] private float _changeAmount = 0.1f;
        [ExposedMethod("SliderUpButtonClicked")]
        public string TestIncrement = "Test Increment";
        [ExposedMethod("SliderDownButtonClicked")]
        public string TestDecrement = "Test Decrement";

        public void SliderUpButtonClicked()
        {
                // Slider.value clamps to the slider's range, so with a maximum of 1 and a step of
                // 0.1, 0.95 becomes 1.
                _slider.value = _slider.value + _changeAmount;
        }

        public void SliderDownButtonClicked()
        {
                _slider.value = _slider.value - _changeAmount;
        }

        public void HighlightButtons()
        {
                _leftButton.image.sprite = _leftButton.spriteState.highlightedSprite;
                _rightButton.image.sprite = _rightButton.spriteState.highlightedSprite;
        }

        /// <summary>
        /// Restores the sprites captured in Start, so this must run after Start.
        /// </summary>
        public void UnHighlightButtons()
        {
                _leftButton.image.sprite = _leftDefaultSprite;
                _rightButton.image.sprite = _rightDefaultSprite;
        }

        private void Start()
        {
                // Falls back to a Slider on this object when none was assigned.
                if (_slider == null)
                {
                        _slider = GetComponent<Slider>();
                }

                _leftDefaultSprite = _leftButton.image.sprite;
                _rightDefaultSprite = _rightButton.image.sprite;
        }        
}
