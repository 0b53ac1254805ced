/*
 * Passes the stats of a SpawnRequest to the injected EffectsDispatcher. Inject stores the request,
 * and Execute then calls pzu once per stat of every group.
 */
using Svelto.Command.Dispatcher;
using Svelto.Command;
using Svelto.IoC;

sealed class ApplyEffectsCommand : IInjectableCommand<object>, IInjectableCommand, ICommand
{
    public ApplyEffectsCommand()
    {
    }

    [Inject]
    public EffectsDispatcher Effects
    {
        get
        {
            return _effects;
        }
        set
        {
            _effects = value;
        }
    }

    /// <summary>
    /// Needs a SpawnRequest. Any other object, or null, leaves _request null.
    /// </summary>
    public ICommand Inject(object data)
    {
        _request = data as SpawnRequest;
        return this;
    }

    /// <summary>
    /// Two groups holding three stats each make six pzu calls, and each call passes its group's
    /// lvg() value.
    /// </summary>
    public void Execute()
    {
        for (int i = 0; i < _request.hwm().Count; i = i + 1)
        {
            SpawnGroup group = _request.hwm()[i];
            for (int j = 0; j < group.lvi().Count; j = j + 1)
            {
                InGameStat stat = group.lvi()[j];
                Effects.pzu(group.lvg(), stat.GetStatId(), stat.GetValue());
            }
        }
    }

    private SpawnRequest _request;
    private EffectsDispatcher _effects;
}
