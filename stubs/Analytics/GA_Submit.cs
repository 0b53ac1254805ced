// Stand-in for the analytics SDK's submit queue types: the queued item (its category, when it was
// queued and its parameters) and its category.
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
        public System.Collections.Generic.Dictionary<string, object> Parameters = new System.Collections.Generic.Dictionary<string, object>();
    }
}
