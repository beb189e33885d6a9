/*
 * On its first frame the main panel marks its background active and opens the daily panel;
 * CloseDailyPanel marks the background inactive again.
 */
using UnityEngine;
using ClientCore;

public class MainPanel : MonoBehaviour
{
    private static MainPanel _instance;

    public UIBackground background;

    public static MainPanel instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        background.isActive = true;
        TSingleton<UIManagerT>.Singleton.ShowWindow("DailyPanel");
    }

    public void CloseDailyPanel()
    {
        background.isActive = false;
    }
}
