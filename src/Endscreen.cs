/*
 * Hides the prompt and loading objects each time this end screen becomes enabled.
 */
using UnityEngine;

public class Endscreen : MonoBehaviour
{
    public GameObject prompt;
    public GameObject loading;

    void OnEnable()
    {
        prompt.SetActive(false);
        loading.SetActive(false);
    }
}
