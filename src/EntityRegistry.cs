using System.Collections.Generic;
using Svelto.Context;
using Svelto.IoC;

/// <summary>
/// Maps each group id and cube grid position to an ItemView, and routes cube damage events to the
/// matching view.
/// </summary>
internal sealed class EntityRegistry : IInjectionListener, IWaitForFrameworkDestruction
{
    public EntityRegistry()
    {
    }

    [Inject]
    internal CubeDamageHandler Dispatcher
    {
        private get
        {
            return this.dispatcher;
        }

        set
        {
            this.dispatcher = value;
        }
    }

    /// <summary>
    /// The map is created here, so Register and the other members must not run before injection has
    /// completed.
    /// </summary>
    void IInjectionListener.OnDependenciesInjected()
    {
        this.itemsByGroup = new Dictionary<int, Dictionary<Byte3, ItemView>>();
        this.Dispatcher.AddDamageListener(this.OnCubeDamaged);
    }

    public void OnFrameworkDestroyed()
    {
        this.Dispatcher.RemoveDamageListener(this.OnCubeDamaged);
        this.itemsByGroup.Clear();
    }

    public void Register(int A_0, ItemView A_1)
    {
        Dictionary<Byte3, ItemView> dictionary;
        if (!this.itemsByGroup.TryGetValue(A_0, out dictionary))
        {
            dictionary = new Dictionary<Byte3, ItemView>();
            this.itemsByGroup.Add(A_0, dictionary);
        }
        // Dictionary.Add throws if two views in the same group share a grid position.
        dictionary.Add(A_1.GetCube().GridPosition, A_1);
    }

    /// <summary>
    /// Unregistering an unknown group or position does nothing.
    /// </summary>
    public void Unregister(int A_0, ItemView A_1)
    {
        Dictionary<Byte3, ItemView> dictionary;
        if (this.itemsByGroup.TryGetValue(A_0, out dictionary))
        {
            dictionary.Remove(A_1.GetCube().GridPosition);
        }
    }

    internal void ProcessGroup(int A_0)
    {
        Dictionary<Byte3, ItemView> dictionary;
        if (this.itemsByGroup.TryGetValue(A_0, out dictionary))
        {
            foreach (ItemView item in dictionary.Values)
            {
                item.Refresh();
            }
        }
    }

    /// <summary>
    /// Damage to cubes with no registered view is ignored.
    /// </summary>
    private void OnCubeDamaged(int A_0, CubeEntity A_1, CubeDamageHandler.UpdateArgs A_2)
    {
        Dictionary<Byte3, ItemView> dictionary;
        ItemView itemView;
        if (this.itemsByGroup.TryGetValue(A_0, out dictionary) && dictionary.TryGetValue(A_1.GridPosition, out itemView))
        {
            itemView.OnCubeDamaged(A_1, A_2);
        }
    }

    private Dictionary<int, Dictionary<Byte3, ItemView>> itemsByGroup;

    private CubeDamageHandler dispatcher;
}
