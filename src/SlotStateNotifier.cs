/// <summary>
/// Tracks two slots that start as false and notifies per slot only when one changes.
/// </summary>
internal sealed class SlotStateNotifier
{
    private System.Action<int, bool> _onStateChanged;
    private bool[] _states;

    public SlotStateNotifier()
    {
        _onStateChanged = delegate { };
        _states = new bool[2];
    }

    internal void UpdateStates(bool[] states)
    {
        int i;
        // Exactly two entries are read, so a shorter array throws.
        for (i = 0; i < 2; i++)
        {
            if (_states[i] != states[i])
            {
                // The listener runs before the stored state is updated, so a nested UpdateStates
                // call from it still sees the old value.
                _onStateChanged(i, states[i]);
                _states[i] = states[i];
            }
        }
    }

    internal void AddListener(System.Action<int, bool> listener)
    {
        _onStateChanged = (System.Action<int, bool>)global::System.Delegate.Combine(_onStateChanged, listener);
    }

    internal void RemoveListener(System.Action<int, bool> listener)
    {
        _onStateChanged = (System.Action<int, bool>)global::System.Delegate.Remove(_onStateChanged, listener);
    }
}
