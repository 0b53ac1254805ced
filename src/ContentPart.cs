/// <summary>
/// One entry of the friend list: a player name and where its friendship stands.
/// </summary>
internal sealed class ContentPart
{
    private readonly string _name;
    private bck _status;

    public ContentPart(string name, bck status)
    {
        _name = name;
        _status = status;
    }

    public string GetName()
    {
        return _name;
    }

    public void adpk(bck status)
    {
        _status = status;
    }
}
