/// <summary>
/// One guide: its type, the one-based level from which it is due, and the text it shows.
/// </summary>
[System.Serializable]
public class GuideItem
{
    public GuideType type;
    public int level;
    public string text;
}
