/*
 * Shows a loading overlay and loads a scene in the background, while a fill bar eases toward the
 * reported load progress. The overlay is hidden at start and revealed by either start method.
 * Update draws the bar from loadedAmt, which only the loading coroutine writes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading_Manager : MonoBehaviour {
    public float loadedAmt;
    public Image fillImage;
    public GameObject allUI;
    void Start()
    {
        allUI.SetActive(false);
    }
    void Update()
    {
        // Closes deltaTime*10 of the gap each frame, so progress jumps are animated.
        fillImage.fillAmount = Mathf.Lerp(fillImage.fillAmount, loadedAmt, Time.deltaTime * 10f);
    }
    public void StartLoadingScene(string sceneName)
    {
        StartCoroutine(LoadSceneAsync(sceneName));
        allUI.SetActive(true);
    }
    /// <summary>
    /// The overlay appears at once, while loading waits f seconds.
    /// </summary>
    public void StartLoadingSceneAfter(string sceneName, float f)
    {
        allUI.SetActive(true);
        StartCoroutine(LoadSceneAsyncAfter(sceneName, f));
    }
    IEnumerator LoadSceneAsyncAfter(string sceneName, float f)
    {
        yield return new WaitForSeconds(f);
        allUI.SetActive(true);
        StartCoroutine(LoadSceneAsync(sceneName));

    }
    IEnumerator LoadSceneAsync(string sceneName)
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);
        while(!asyncLoad.isDone){
            loadedAmt = asyncLoad.progress;
            yield return null;
        }
    }
}
