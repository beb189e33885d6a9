using UnityEngine;
using System.Collections.Generic;

public class UIDailyPanel : WWindow {

    public GameObject itemsPanel;
    public Transform goldFlyEndPos;


	// Use this for initialization
	void Start () {

        UIDailyItem[] items = itemsPanel.GetComponentsInChildren<UIDailyItem>();
        List<DailyPrizeItem> myList = DailyPrizeManager.instance.dailyPrizeList;
        // Items are matched to prizes by index, so the child order must follow the list order. On
        // a count mismatch none are filled.
        if (myList.Count != items.Length)
        {
            Debug.LogError("Cfg Error!");
            return;
        }
        for (int i = 0; i < items.Length; i++)
        {
            items[i].Init(myList[i]);
        }
	}
	
	// Update is called once per frame
	void Update () {
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.A))
        {
            // In the editor only, pressing A while this panel is open wipes every saved PlayerPrefs key.
            PlayerPrefs.DeleteAll();
        }
#endif
	}

    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        MainPanel.instance.CloseDailyPanel();
        // Calls the base window's OnDestroy directly after asking the main panel to close this
        // one.
        base.OnDestroy();
    }
}
