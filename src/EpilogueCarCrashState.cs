/*
 * Play state that streams in a named crash scene. Once it loads, the bread and main camera are
 * hidden, the main camera's audio listener is disabled and the splash screen fades out. Exiting
 * reactivates the camera and its listener.
 */
using Engine.Cameras;
using ZenriVik;
using UnityEngine;
using LTGame = ZenriVik.LTGame;

public class EpilogueCarCrashState : BasePlayState {

    public string CarCrashSceneName;

    protected override void OnEnter() {
        base.OnEnter();
        Engine.SceneStreamer.Load(CarCrashSceneName, OnSceneLoaded);
    }

    static void OnSceneLoaded(Scene scene) {
        LTGame.Instance.Bread.gameObject.SetActive(false);
        GameObject mainCam = LTGame.Instance.MainCamera.gameObject;
        mainCam.SetActive(false);
        mainCam.GetComponent<AudioListener>().enabled = false;
        LTGame.Instance.SplashScreenUI.FadeOut(1);
    }

    protected override void OnExit() {
        GameObject mainCam = LTGame.Instance.MainCamera.gameObject;
        mainCam.SetActive(true);
        mainCam.GetComponent<AudioListener>().enabled = true;
    }
}
