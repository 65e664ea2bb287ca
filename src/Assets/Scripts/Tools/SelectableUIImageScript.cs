/*
 * Tints the Image on this object with selectedColor or deselectedColor when select or deselect is
 * called. The Image is cached in Awake, so these calls must come after Awake has run.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]

public class SelectableUIImageScript : MonoBehaviour {

	Image m_image;

	public Color selectedColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	public Color deselectedColor = new Color(0.3f, 0.3f, 0.3f, 1.0f);

	public void select()
	{
		m_image.color = selectedColor;
	}

	public void deselect()
	{
		m_image.color = deselectedColor;
	}

	void Awake ()
	{
		m_image = GetComponent<Image>();
		Helpers.assert(m_image != null);
		Helpers.assert(selectedColor != null);
		Helpers.assert(deselectedColor != null);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
