// Stand-in for the game's ad manager: the ad service can't be had here, and nothing calls a member of it.
// A bare MonoBehaviour, so that GameManagerScript.getAdManager() finds the component.
using UnityEngine;

public class AdManager : MonoBehaviour
{
}
