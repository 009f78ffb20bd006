namespace SpaceGame
{
}
