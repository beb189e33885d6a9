// The first value is the default, which is not Inside: UIMover snaps to Inside on its first frame.
public enum MenuItemMoveState
{
    Moving,
    Inside,
    Outside
}
