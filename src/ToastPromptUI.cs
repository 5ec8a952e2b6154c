/*
 * Shows and hides the toast prompt instructions with a 0.3-second alpha fade and records the state
 * in IsVisible; Conceal also collapses the grades root to zero scale, which Reveal leaves alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToastPromptUI: MonoBehaviour {
        [SerializeField] ChildGraphicAlphaTweener _toastPromptInstructions;
        [SerializeField] GameObject _gradesRoot;
        public bool IsVisible { get; private set; }
        
        public void Reveal() {
                _toastPromptInstructions.gameObject.SetActive(true);
                _toastPromptInstructions.LerpTo(1f, .3f);
                IsVisible = true;
        }
        
        public void Conceal() {
                _gradesRoot.transform.localScale = Vector3.zero;
                _toastPromptInstructions.gameObject.SetActive(false);
                _toastPromptInstructions.LerpTo(0f, .3f);
                IsVisible = false;
        }
}
