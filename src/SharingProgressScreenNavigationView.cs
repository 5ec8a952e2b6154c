/*
 * Passive view for sharing progress: callers push texts, a bar value and the working icon's state
 * through its setters, and OpenProgressScreen returns it to its starting look.
 */
using UnityEngine;
using UnityEngine.UI;

public class SharingProgressScreenNavigationView : MonoBehaviour, IUIScreen {
        [SerializeField] Text _progressText;
        [SerializeField] Slider _loadingBar;
        [SerializeField] Text _percentText;
        [SerializeField] Text _buttonText;
        [SerializeField] Text _successText;
        [SerializeField] Image _workingIcon;

        public void InitScreen() {}

        public void SetWorkingIconEnabled(bool value) {
                _workingIcon.enabled = value;
        }

        public void SetButtonText(string text) {
                _buttonText.text = text;
        }
        
        public void SetSuccessText(string text) {
                _successText.text = text;
        }

        public void SetProgressText(string text) {
                _progressText.text = text;
        }

        public void UpdateLoadingBar(float value) {
                _loadingBar.value = value;
                // The "0%" format multiplies by 100, so 0.42 shows "42%"; the slider clamps its
                // value to its range but the text uses the raw value, so 1.2 shows "120%".
                _percentText.text = value.ToString("0%");
        }

        public void ResetLoadingBar() {
                _loadingBar.value = 0f;
                _percentText.text = "0%";
        }

        public void OpenProgressScreen() {
                SetWorkingIconEnabled(true);
                SetButtonText("Cancel");
                SetSuccessText(string.Empty);
                ResetLoadingBar();
        }
}
