/*
 * After a one-second wait, loads the "main" scene in the background and shows its progress each
 * frame as an image fill and a whole-number percentage until loading finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour
{

    [SerializeField]
    Text loadText;
    [SerializeField]
    Image loadImage;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(LoadYourAsyncScene("main", 1f));
    }

    IEnumerator LoadYourAsyncScene(string scene, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(scene);

        while (!asyncLoad.isDone)
        {
            // Dividing by 0.9 rescales Unity's load progress to the 0–1 range, so 0.45 gives 0.5,
            // shown as "50%".
            float progress = Mathf.Clamp01(asyncLoad.progress / 0.9f);

            loadImage.fillAmount = progress;
            loadText.text = (progress * 100f).ToString("F0") + "%";
            yield return null;
        }
    }
}
