internal sealed class ControllerFactory : FactoryBase<abg>, bfn
{
    private gk _dataProvider;

    public ControllerFactory()
    {
    }

    /// <summary>
    /// Each Create builds a new ib with the injected provider, so the provider must be injected
    /// before the first call.
    /// </summary>
    abg FactoryBase<abg>.Create()
    {
        return new ib(DataProvider);
    }

    [Svelto.IoC.Inject]
    internal gk DataProvider
    {
        private get
        {
            return _dataProvider;
        }
        set
        {
            _dataProvider = value;
        }
    }
}
