using UnityEngine;
using System.Collections;

public class FWPlayMovie : MonoBehaviour
{
    public UITexture movieTexture;
    public GameObject skipButton;
    public System.Action skipCallback;

    string moviePath = string.Empty;
    // Use this for initialization
    void Start()
    {
        moviePath = Application.streamingAssetsPath + "/StoryMovie/StoryMovie.mp4";
#if !UNITY_EDITOR
        StartCoroutine("PlayHandledPlantform");
#else
        OnComplete();
#endif
        if(skipButton != null)
        {
            UIEventListener.Get(skipButton).onClick = (GameObject go) =>
            {
                OnComplete();
            };
        }
    }

    IEnumerator PlayHandledPlantform()
    {
        Handheld.PlayFullScreenMovie("StoryMovie/StoryMovie.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
        if(skipButton != null)
            skipButton.gameObject.SetActive(false);
        yield return new WaitForSeconds(1.5f);
        OnComplete();
    }

    private void OnComplete()
    {
        if(skipCallback != null)
            skipCallback();
        Destroy(gameObject);
        StopCoroutine("StartCompleteCountDown");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
