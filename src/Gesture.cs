/// <summary>
/// Tutorial gestures. Tol/Tor/Tou/Tod are the swipe names of Left/Right/Up/Down, so an input
/// matches the prompt.
/// </summary>
public enum Gesture
{
    None = 0,
    Left = 1,
    Right = 2,
    Up = 3,
    Down = 4,
    Tol = Left,
    Tor = Right,
    Tou = Up,
    Tod = Down,
    GestureTap = 5
}
