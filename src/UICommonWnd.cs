/*
 * Shows the pay success or failure text from Language by id. OnClose plays a click, calls
 * OnDestroy and then runs the callback that ShowPayBack stored.
 */
using UnityEngine.UI;

/// <summary>The payment result window (PayBackWindowPanel).</summary>
public class UICommonWnd : WWindow
{
    public const int PaySuccessTextID = 102;
    public const int PayFailedTextID = 103;

    public Text txtContent;

    System.Action _onClose;

    public void ShowPayBack(bool success, System.Action onClose)
    {
        txtContent.text = Language.instance.GetText(success ? PaySuccessTextID : PayFailedTextID);
        _onClose = onClose;
    }

    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        OnDestroy();
        _onClose();
    }
}
