// Stand-in for Rewired's InputAction: an action of the input map.
namespace Rewired
{
    public sealed class InputAction
    {
        public InputAction(int id, string name, int categoryId)
        {
            this.id = id;
            this.name = name;
            this.categoryId = categoryId;
        }

        public int id { get; private set; }
        public string name { get; private set; }
        public int categoryId { get; private set; }
    }
}
