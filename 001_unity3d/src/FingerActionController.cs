using UnityEngine;

/// <summary>
/// The player's finger actions on the battle map ("FingerAction" object); a newbie guide switches
/// it off while only its own target may be touched.
/// </summary>
public class FingerActionController : MonoBehaviour
{
}
