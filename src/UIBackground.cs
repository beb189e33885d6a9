/*
 * Each frame, fades an Image's alpha up toward targetAlpha while isActive is set, or down to zero
 * otherwise, and disables the Image once it is fully transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBackground : MonoBehaviour
{
	public bool isActive;
	private Image _image;
	public float targetAlpha = 0.8f;
	public float damping = 1.8f;
	// Use this for initialization
	void Start ()
	{
		_image = gameObject.GetComponent<Image> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		Color color = _image.color;
		if (isActive) {
			GetComponent<Image> ().enabled = true;
			// Example: damping 1.8 at 60 fps adds 0.03 per frame, so alpha climbs from 0 to 0.8 in
			// about 27 frames.
			color.a = Mathf.Min (targetAlpha, color.a + damping * Time.deltaTime);
            
		} else {
			color.a = Mathf.Max (0, color.a - damping * Time.deltaTime);
			if (color.a == 0) {
				GetComponent<Image> ().enabled = false;
			}
		}
		
		_image.color = color;
	}
}
