/// <summary>
/// Evolve tip page: plain evolve, missing fragments, or level too low.
/// </summary>
public enum EvoleType
{
    Evolue_Normal,
    Evolue_Suipian,
    Evolue_Level
}
