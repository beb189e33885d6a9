using UnityEngine;
using ClientCore;

public class WWindow : MonoBehaviour, WPanelInterface
{
    public GameObject GetGameObject()
    {
        return gameObject;
    }

    // Closes the window; it is kept to be shown again.
    protected void OnDestroy()
    {
        gameObject.SetActive(false);
    }
}
