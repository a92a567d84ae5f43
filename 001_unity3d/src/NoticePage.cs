using UnityEngine;

/// <summary>
/// The announcement page shown after login. Its OK button stays hidden until the caller shows it;
/// OK closes the page and tells delegateCallback_.
/// </summary>
public class NoticePage : MonoBehaviour
{
    public interface INoticePage
    {
        void onViewClosed();
    }

    public INoticePage delegateCallback_;
    public GameObject buttonOK;

    void Awake()
    {
        UIEventListener.Get(buttonOK).onClick = onButtonOKClicked;
    }

    public void showOKButton(bool show)
    {
        NGUITools.SetActive(buttonOK, show);
    }

    void onButtonOKClicked(GameObject obj)
    {
        Destroy(gameObject);
        if (delegateCallback_ != null)
        {
            delegateCallback_.onViewClosed();
        }
    }
}
