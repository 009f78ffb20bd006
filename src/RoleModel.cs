/// <summary>
/// Plain record for one role: an ID plus text fields for price, skill, description and attributes.
/// </summary>
public class RoleModel
{
    public int ID;
    public string name;
    public string price;
    public string skill;
    public string description;
    public string attr1;
    public string attr2;
    public string attr3;
    public string attr4;
    public string attr5;

    public RoleModel()
	{
	}
}
