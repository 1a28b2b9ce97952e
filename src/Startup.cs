/*
 * Loads the scene at build index 1 in the background and sets a child Image's fillAmount to the
 * load progress each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class Startup : MonoBehaviour
{
    private Image loading;

    private IEnumerator Load () {
        AsyncOperation async = SceneManager.LoadSceneAsync(1);

        while (!async.isDone) {
            loading.fillAmount = async.progress;
            yield return null;
        }
    }

    // Use this for initialization
    void Start()
    {
        loading = GetComponentInChildren<Image>();
        StartCoroutine(Load());
    }
}
