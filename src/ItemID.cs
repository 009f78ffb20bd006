/// <summary>
/// Item ids of data/itemConfig. Names for the same item share one value.
/// </summary>
public enum ItemID
{
    INVALID = 0,
    Diamond = 1,
    ITEMID_DIAMOND = Diamond,
    IT_Diamond = Diamond,
    NUMBER_DIAMOND = Diamond,
    Coin = 2,
    COIN = Coin,
    ITEMID_COIN = Coin,
    IT_Gold = Coin,
    Item_2 = Coin,
    Item_jewel = 4,
    ASTEROID = 5,
    Transpond = 6,
    MAX_STORY_ID = 7,
    FOOD_YUWEI_COMMON = 71,
    FOOD_YUWEI_SPECIAL = 72,
    ToyMemberCard = 201,
    ToyMemberCard2 = 202,
    ToyMemberCard3 = 203,
    ToyMemberCard4 = 204
}
