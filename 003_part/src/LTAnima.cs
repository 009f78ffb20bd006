namespace LTAnima
{
}
