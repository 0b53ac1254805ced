// Stand-in for Rewired's InputCategory: a group of actions of the input map.
namespace Rewired
{
    public sealed class InputCategory
    {
        public InputCategory(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public int id { get; private set; }
        public string name { get; private set; }
    }
}
