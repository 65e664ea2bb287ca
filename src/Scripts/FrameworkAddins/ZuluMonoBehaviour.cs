using UnityEngine;

// A MonoBehaviour that can show and hide its own GameObject
public class ZuluMonoBehaviour : MonoBehaviour
{
	public void enable()
	{
		gameObject.SetActive(true);
	}

	public void disable()
	{
		gameObject.SetActive(false);
	}
}
