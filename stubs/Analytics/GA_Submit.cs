// Stand-in for the analytics SDK's submit queue types: the queued item and its category.
public class GA_Submit
{
    public enum CategoryType
    {
        GA_Event
    }

    public class Item
    {
        public CategoryType Type;
        public float AddTime;
    }
}
