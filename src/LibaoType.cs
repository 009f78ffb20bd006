/// <summary>
/// Gift pack kinds.
/// </summary>
public enum LibaoType
{
    mumLibao,
    petLibao,
    dadLibao,
    rwdLibao
}
