/*
 * Once ads finish loading, writes local storage to file and opens scene 1; the listener is removed
 * again on destroy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour {
    void Awake () {
        AdsLoader.AddOnLoadListener(OnAdsLoaded);
    }

    private void OnAdsLoaded(bool check)
    {
        LocalDataStorage.WriteAllToFile();
        SceneManager.LoadScene(1);
    }

    private void OnDestroy()
    {
        AdsLoader.RemoveOnLoadListener(OnAdsLoaded);
    }
}
