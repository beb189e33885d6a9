using UnityEngine;

public class UIAdapater : MonoBehaviour {

    public UISettlement settlement;
    public HUD hud;

    // Use this for initialization
    void Start () {
		
	}

    public void Init()
    {
        // Publishes this adapter's HUD through the UI manager singleton, so the manager can only
        // reach it after Init has run.
        UIManager.instance.hud = hud;

    }
	// Update is called once per frame
	void Update () {
	
	}
}
