/*
 * Waits three seconds after Start in a coroutine, then loads the scene named SceneManager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSplash : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(IE_Start());
    }


    IEnumerator IE_Start()
    {
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene("SceneManager");
    }
}
