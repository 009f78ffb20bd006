/// <summary>
/// Kind of a prop picked up on the road.
/// </summary>
public enum PropSpawnType
{
    Magnet,
    Flyer,
    Shield,
    PetItem,
    Rider
}
