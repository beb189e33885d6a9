/// <summary>
/// Four screen sides, numbered in order: Left is 0, Right 1, Top 2, Bottom 3.
/// </summary>
public enum ScreenOrientation
{
    Left,
    Right,
    Top,
    Bottom
}
