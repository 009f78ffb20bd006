/// <summary>
/// Movement state a character switches to.
/// </summary>
public enum CharacterStateType
{
    Running,
    SplineRun
}
