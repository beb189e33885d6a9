/*
 * Shows one daily prize row as Day n with its gold and diamonds; Scene puts seven of these under
 * the daily panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDailyItem : MonoBehaviour
{
    public Text txtDay;
    public Text txtGold;
    public Text txtDiamond;

    public void Init(DailyPrizeItem item)
    {
        txtDay.text = "Day " + item.day;
        txtGold.text = "" + item.gold;
        txtDiamond.text = "" + item.diamond;
    }
}
