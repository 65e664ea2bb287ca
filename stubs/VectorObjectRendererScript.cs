// Stand-in for the game's vector renderer (it draws the ship's lines): there is no renderer here, so it draws nothing.
// A bare MonoBehaviour, so that the ship can instantiate and show/hide its normal and thrusting renderers.
using UnityEngine;

public class VectorObjectRendererScript : MonoBehaviour
{
}
