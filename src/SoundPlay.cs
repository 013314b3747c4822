/*
 * Plays a named sound through AudioController, either when the object is enabled, subject to the
 * checks in OnEnable, or on request through Play.
 */
using UnityEngine;

public class SoundPlay : MonoBehaviour {

    public string audioName;
    public static bool isPlay = false;

    void OnEnable()
    {
        if (this.transform.position.x == 1000f) return;
        if (isPlay == false)
            return;
        if (string.IsNullOrEmpty(audioName))
            return;
        AudioController.Play(audioName);
    }

    /// <summary>
    /// Ignores isPlay and the audioName field and checks only the argument.
    /// </summary>
    public void Play(string audioName)
    {
        if (string.IsNullOrEmpty(audioName))
            return;
        AudioController.Play(audioName);
    }
}
