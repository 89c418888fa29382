/// <summary>
/// The win scene starts its policeman as Idle, the lose scene as Angry.
/// </summary>
public enum PolicemanState
{
    Hidden,
    Idle,
    Angry
}
