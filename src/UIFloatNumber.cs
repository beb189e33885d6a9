/*
 * Pooled floating text. Show makes the label opaque, places it, then starts two iTween animations
 * on the same object. The first is a local move 100 units up, which returns the object to
 * UIFloatNumberManager's pool when it finishes. The second is an alpha fade from 1 to 0, applied
 * through OnFade.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIFloatNumber : MonoBehaviour {

    public Text txtContent;
    public RectTransform rectTrans;
    public float moveDelay;
    public float moveTime = 1.0f;
    public iTween.EaseType moveEaseType;

    Vector3 moveUpVec = new Vector3(0, 100, 0);
    Vector3 _outPos = Vector3.zero;
    private float _delay;
    private Vector3 _origPos;
    private Transform _trans;

    void Awake()
    {
        this._trans = this.transform;
    }

    void Start()
    {

    }
    public void Show(Vector3 startPos, float delay, string content)
    {
      
        Color c = txtContent.color;
        c.a = 1;
        txtContent.color = c;
        txtContent.text = content;
       
        this.rectTrans.anchoredPosition = startPos;
        // The origin is read after anchoredPosition is set, so the upward target is relative to
        // the new spot.
        _origPos = _trans.localPosition;
        _outPos = _origPos + moveUpVec;

        Hashtable hash = new Hashtable();
        hash.Add("islocal", true);
        hash.Add("position", _outPos);
        hash.Add("delay", delay);
        hash.Add("time", moveTime);
        hash.Add("easetype", moveEaseType);
        hash.Add("oncompletetarget", this.gameObject);
        hash.Add("oncomplete", "OnMovingCompleted");
        iTween.MoveTo(gameObject, hash);

        Hashtable hash2 = new Hashtable();
        hash2.Add("easetype", iTween.EaseType.linear);
        hash2.Add("from", 1);
        hash2.Add("to", 0);
        hash2.Add("delay", 0.3f);
        // With the default moveTime of 1 and zero delay, the fade runs from 0.3 s to 0.9 s and
        // ends before the move finishes and despawns at 1 s.
        hash2.Add("time", moveTime - 0.4f);
        hash2.Add("onupdatetarget", this.gameObject);
        hash2.Add("onupdate", "OnFade");
        iTween.ValueTo(gameObject, hash2);
    }
    void OnMovingCompleted()
    {
        TSingletonn<UIFloatNumberManager>.Instance.Despawn(this.gameObject);
    }
    void OnFade(float val)
    {
        if (txtContent != null)
        {
            Color c = txtContent.color;
            c.a = val;
            txtContent.color = c;
        }
    }
}
