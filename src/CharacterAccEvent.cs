/// <summary>
/// 角色加速事件
/// </summary>

using UnityEngine;
/// <summary>
/// Carries an acceleration flag, the affected character and a time value.
/// </summary>
public class CharacterAccEvent : GameEvent
{
    public const string Name = "CHARACTER_ACC_EVT";

    public bool isAcc;                     
    public CharacterControl characterCtrl;
    public float accTime;

    public CharacterAccEvent(bool isAcc, CharacterControl characterCtrl, float accTime)
        : base(CharacterAccEvent.Name)
    {
        this.isAcc = isAcc;
        this.characterCtrl = characterCtrl;
        this.accTime = accTime;
    }

    /// <summary>
    /// Short form: the character is null and accTime stays at zero.
    /// </summary>
    public CharacterAccEvent(bool isAcc)
        : base(CharacterAccEvent.Name)
    {
        this.isAcc = isAcc;
        characterCtrl = null;
    }
}
