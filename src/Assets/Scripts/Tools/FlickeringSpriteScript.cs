using UnityEngine;


/// <summary>
/// Keeps the sprite's starting RGB and only randomises alpha.
/// </summary>
public class FlickeringSpriteScript : MonoBehaviour {

	private SpriteRenderer m_spriteRenderer;
	private Color originalColor;

	public float minimumBrightness = 0;
	public float maximumBrightness = 1.0f;

	// Use this for initialization
	void Start ()
	{
		// Get the SpriteRenderer component in this gameobject
		m_spriteRenderer = GetComponent<SpriteRenderer>();
		originalColor = m_spriteRenderer.color;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// A new value every frame, so the flicker rate follows the frame rate.
		float f = Random.Range(minimumBrightness, maximumBrightness);

		originalColor.a = f;
		m_spriteRenderer.color = originalColor;
	}
}
