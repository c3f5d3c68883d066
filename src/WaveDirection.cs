/// <summary>
/// Lists four directions, Up, Down, Left and Right, as distinct values.
/// </summary>
public enum WaveDirection {
    Up,
    Down,
    Left,
    Right
}
