/*
 * Keeps a special mode's lock showing until PlayerData holds that mode's mark; IapCallRefresh
 * rereads the mark.
 */
using UnityEngine;

public class ShowSpecailLevelModel : MonoBehaviour
{
    private static ShowSpecailLevelModel _instance;

    public SpecialLevelModelInfo _unLockInfo;
    public GameObject lockObj;

    public static ShowSpecailLevelModel instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    // Shows whether the mode is still locked.
    public void IapCallRefresh()
    {
        // Matches the marks that PlayerData.UnlockSpecilMark adds, so the lock hides once the mark
        // is there.
        lockObj.SetActive(!PlayerData.instance.specialMarks.Contains(_unLockInfo.mark));
    }
}

public class SpecialLevelModelInfo
{
    public int mark;
    public int gold;
    public int level;
}
