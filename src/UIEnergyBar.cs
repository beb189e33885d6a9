/*
 * Shows one vehicle attribute with two sliders and two labels. The gray slider marks the
 * attribute's max and the green slider its value at the current level, both scaled against the
 * largest value of that attribute across all vehicles. An upgrade is highlighted with a scale pop
 * and green text.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIEnergyBar : MonoBehaviour {

    public Text txtCurVal;
    public Text txtDesc;
    public Slider graySlider;
    public Slider greenSlider;
    private float curVal;

    void Awake()
    {
    }

   

    /// <summary>
    /// 当前值 = 初始值 + 每级成长值 * 等级
    /// </summary>
    public void Show(int curLevel, float initVal, float maxVal, int maxLevel, int whichVehicleAttr, bool isUPAttri = false)
    {
        float SliderMax = VehicleManager.instance.GetMaxAttributeFromALL(whichVehicleAttr);
        // Linear step from initVal at level 0 to maxVal at maxLevel; e.g. init 10, max 50,
        // maxLevel 4, level 1 gives 10 + 1*40/4 = 20.
        curVal = initVal + (curLevel * (maxVal - initVal) / maxLevel);
        graySlider.value = maxVal / SliderMax;
        greenSlider.value = curVal / SliderMax;
        txtCurVal.text = "" + Mathf.CeilToInt(curVal);
        txtDesc.text = "" + Mathf.CeilToInt(maxVal);
        if (isUPAttri)
        {
            PlayUPAttr();
            txtCurVal.color = new Color(0, 1, 0);
        }
        else
        {
            txtCurVal.color = new Color(254f / 255f, 178f / 255f, 1f / 255f);
        }

    }

    private void PlayUPAttr()
    {
        // Scales the value label to 1.2 over 0.3 s; iTween then calls PlayUPAttrEnd on this
        // object.
        iTween.ScaleTo(txtCurVal.gameObject, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.3f, "oncomplete", "PlayUPAttrEnd", "oncompletetarget", gameObject));     
    }

    /// <summary>
    /// Snaps the label back to unit scale and restores the same color the non-upgrade path sets,
    /// ending the green highlight.
    /// </summary>
    private void PlayUPAttrEnd()
    {
        txtCurVal.transform.localScale = new Vector3(1, 1, 1);
        txtCurVal.color = new Color(254f / 255f, 178f / 255f, 1f / 255f);
    }

}
