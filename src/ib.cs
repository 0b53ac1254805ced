/// <summary>
/// The abg that ControllerFactory creates, bound to the factory's data provider.
/// </summary>
internal sealed class ib : abg
{
    private readonly gk _dataProvider;

    public ib(gk dataProvider)
    {
        _dataProvider = dataProvider;
    }
}
