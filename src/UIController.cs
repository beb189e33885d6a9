/// <summary>
/// The UI's current screen, main or garage, kept in one static field.
/// </summary>
public enum UIControlState
{
    Main,
    Garage
}

public class UIController
{
    public static UIControlState controlState;
}
