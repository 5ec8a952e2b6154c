/*
 * Copies this object's Slider value onto another slider when SetOtherSliderToNewValue is called;
 * this object's Slider is looked up on first use and cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetOtherSlider : MonoBehaviour {

        [SerializeField] private Slider _sliderToChange;
        private Slider _thisSlider;
        private Slider Slider { get { return _thisSlider ?? (_thisSlider = GetComponent<Slider>()); } }

        public void SetOtherSliderToNewValue() {
                _sliderToChange.value = Slider.value;
        }
}
