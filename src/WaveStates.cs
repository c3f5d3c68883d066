/// <summary>
/// WavePoint starts Static, the default, and is Hidden until it is repositioned.
/// </summary>
public enum WaveStates {
    Static,
    Hidden
}
