using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class UIImageFade : MonoBehaviour
{
	public bool startInvisible;
	public Image image;
	public float duration = 0.3f;
	private bool hiding;

	// Use this for initialization
	void Start ()
	{
		if (image == null) {
			image = gameObject.GetComponent<Image> ();
		}
		
		if (startInvisible) {
			Hashtable args = new Hashtable();
			args.Add("delay", 0f);
			// A near-instant tween hides the image on the first frame while still going through
			// OnFade.
			args.Add("time", 0.01f);
			args.Add("from", image.color.a);
			args.Add("to", 0f);
			args.Add("easetype", iTween.EaseType.easeInOutSine);
			args.Add("onupdatetarget", this.gameObject);
			args.Add("onupdate", "OnFade");
			
			iTween.ValueTo(gameObject, args);
			
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void Show(float delay)
	{
		// Showing an already-active object that is not fading out does nothing. This stops the fade
		// from restarting at 0; a running hide is stopped so that it cannot deactivate the object.
		if (this.gameObject.activeSelf && !hiding)
			return;
		iTween.Stop(gameObject);
		hiding = false;
		gameObject.SetActive(true);
		Hashtable args = new Hashtable();
		args.Add("delay", delay);
		args.Add("time", duration);
		args.Add("from", 0f);
		args.Add("to", 1f);
		args.Add("easetype", iTween.EaseType.easeInOutSine);
		args.Add("onupdatetarget", this.gameObject);
		args.Add("onupdate", "OnFade");
		
		iTween.ValueTo(gameObject, args);
	}

	public void Hide (float delay) {


        Hashtable args = new Hashtable();
		args.Add("delay", delay);
		args.Add("time", duration);
		args.Add("from", 1f);
		args.Add("to", 0f);
		args.Add("easetype", iTween.EaseType.easeInOutSine);
		args.Add("onupdatetarget", this.gameObject);
		args.Add("onupdate", "OnFade");
        // Hide runs even when the object is inactive, and it deactivates the object only after the
        // fade completes.
        args.Add("oncomplete", "OnTweenCompleted");
        args.Add("oncompletetarget", this.gameObject);
        hiding = true;
        iTween.ValueTo(gameObject, args);
	}
    private void OnTweenCompleted()
    {
        hiding = false;
        gameObject.SetActive(false);
    }
	private void OnFade (float val)
	{
		// Fades that are still running can outlive the image reference, so updates are skipped
		// when it is null.
		if (image != null) {
			Color curColor = image.color;
			curColor.a = val;
			image.color = curColor;
		}
	}
}
