namespace UI
{
}
