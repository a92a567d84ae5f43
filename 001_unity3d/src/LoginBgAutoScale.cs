using UnityEngine;

/// <summary>
/// Stretches the login background to screens wider than the 960x640 design and keeps the factor
/// in loginBgScale, by which the home screen moves and scales its buttons.
/// </summary>
public class LoginBgAutoScale : MonoBehaviour
{
    private const float DESIGN_ASPECT = 960f / 640f;

    public static Vector2 loginBgScale = Vector2.one;

    void Awake()
    {
        float aspect = (float)Screen.width / Screen.height;
        loginBgScale = new Vector2(Mathf.Max(1f, aspect / DESIGN_ASPECT), 1f);
        transform.localScale = new Vector3(transform.localScale.x * loginBgScale.x, transform.localScale.y * loginBgScale.y, transform.localScale.z);
    }
}
