/// <summary>
/// Lists five wave kinds, Rainbow through Radio, as distinct values.
/// </summary>
public enum WaveType {
    Rainbow,
    Gamma,
    Shock,
    Lightning,
    Radio
}
