/*
 * A lazily created shared holder for a HUD reference.
 */
using ClientCore;

public class UIManager
{
    public HUD hud;

    public static UIManager instance
    {
        get { return TSingleton<UIManager>.Singleton; }
    }
}
