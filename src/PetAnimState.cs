/// <summary>
/// Pet animation states. Idle1..Feed2 must be 3..8: the code picks them as Random.Range(0,2)+3/5/7.
/// </summary>
public enum PetAnimState
{
    UIIdle = 0,
    UIIdle1 = 1,
    UIIdle2 = 2,
    Idle1 = 3,
    Idle2 = 4,
    BeTap1 = 5,
    BeTap2 = 6,
    Feed1 = 7,
    Feed2 = 8,
    Hungry = 9,
    OnBoat = 10,
    OutBoat = 11,
    LevelUp = 12,
    Born = 13,
    Jump = 14,
    Down = 15,
    Die = 16
}
