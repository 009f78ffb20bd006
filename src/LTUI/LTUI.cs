namespace LTUI
{
}
