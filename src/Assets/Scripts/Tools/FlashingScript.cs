/*
 * Pulses the alpha of a UI Text at frequency cycles per second. Mathf.Lerp clamps its factor, so
 * for the negative half of each sine cycle the alpha holds at minimumBrightness.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashingScript : MonoBehaviour {

	private Text text;
	private Color originalColor;

	public float minimumBrightness = 0;
	public float maximumBrightness = 1.0f;
	public float frequency = 1.0f;

	void Start ()
	{
		// Get the UI Text component in this gameobject
		text = GetComponent<Text>();
		originalColor = this.text.color;
	}
	
	void Update ()
	{
		float sineWave = Mathf.Sin( frequency * Mathf.PI * 2 * Time.time );
		originalColor.a = Mathf.Lerp( minimumBrightness, maximumBrightness, sineWave);
		text.color = originalColor;
	}
}
