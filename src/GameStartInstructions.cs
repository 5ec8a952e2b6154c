/*
 * Shows instruction UI elements, waits a set delay, then lowers the renderers' alpha each frame
 * and deactivates the object once the tracked alpha reaches zero. Show activates the object and
 * calls FadeOutInstructions, which resets every renderer to the starting alpha before starting the
 * fade coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameStartInstructions : MonoBehaviour
{
    [SerializeField]
    private CanvasRenderer[] _canvasRenderers;
    [SerializeField]
    private Text _instructionsText;
    [SerializeField]
    private float _timeBeforeFadeOut = 2.0f;
    [SerializeField]
    private float _fadeSpeed = 0.2f;
    [SerializeField]
    private float _startingAlpha = 1.0f;

    private float _currenAlpha = 1.0f;

    private IEnumerator FadeOutInstructionsCanvasCoroutine()
    {
        yield return new WaitForSeconds(_timeBeforeFadeOut);
        // The loop is driven by the tracked alpha, not the renderers' own alpha; with starting
        // alpha 1 and speed 0.2, fading lasts about 5 seconds.
        while (_currenAlpha > 0.0f)
        {
            _currenAlpha -= _fadeSpeed * Time.deltaTime;
            foreach (CanvasRenderer canvasRenderer in _canvasRenderers)
            {
                canvasRenderer.SetAlpha(canvasRenderer.GetAlpha() - _fadeSpeed * Time.deltaTime);
            }
            yield return null;
        }
        gameObject.SetActive(false);
    }

    public void FadeOutInstructions()
    {
        foreach (CanvasRenderer canvasRenderer in _canvasRenderers)
        {
            canvasRenderer.SetAlpha(_startingAlpha);
        }
        _currenAlpha = _startingAlpha;

        StartCoroutine(FadeOutInstructionsCanvasCoroutine());
    }

    private void SetInstructionsText(string instructions)
    {
        _instructionsText.text = instructions;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        // Activation must come first, because Unity cannot start the fade coroutine on an inactive
        // object.
        gameObject.SetActive(true);
        _currenAlpha = 1.0f;
        enabled = true;

        FadeOutInstructions();
    }
}
