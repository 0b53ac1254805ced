using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// The platoon service: answers platoon invites and leaves the platoon through the social server,
/// and is busy while a request is under way. The platoon it gets back goes to the queue monitor.
/// </summary>
internal sealed class GameService
{
    private int _requestsUnderWay;

    [Inject]
    internal IServiceRequestFactory RequestFactory { private get; set; }

    [Inject]
    internal BuildQueueMonitor QueueMonitor { private get; set; }

    public bool IsBusy()
    {
        return _requestsUnderWay > 0;
    }

    /// <summary>
    /// Joins the inviter's platoon by loading it.
    /// </summary>
    public void AcceptPlatoonInvite(string inviterName)
    {
        Send(RequestFactory.Create<azq, string>(inviterName).SetAnswer(new ServiceAnswer<bvd>(OnPlatoonLoaded, OnFailed)));
    }

    public void DeclinePlatoonInvite(string inviterName)
    {
        Send(RequestFactory.Create<IRequestMarker, string>(inviterName).SetAnswer(new ServiceAnswer<StoredItemsResult>(OnInviteDropped, OnFailed)));
    }

    /// <summary>
    /// The server is not told, so the invite stays open.
    /// </summary>
    public void IgnorePlatoonInvite()
    {
    }

    /// <summary>
    /// Leaves the current platoon.
    /// </summary>
    public void fje()
    {
        Send(RequestFactory.Create<bbh>().SetAnswer(new ServiceAnswer<PlatoonState>(OnPlatoonLeft, OnFailed)));
    }

    private void Send(IServiceRequest request)
    {
        _requestsUnderWay++;
        request.Execute();
    }

    private void OnPlatoonLoaded(bvd loaded)
    {
        _requestsUnderWay--;
        QueueMonitor.RefreshFromQueue(loaded.platoon);
    }

    private void OnInviteDropped(StoredItemsResult result)
    {
        _requestsUnderWay--;
    }

    private void OnPlatoonLeft(PlatoonState platoon)
    {
        _requestsUnderWay--;
        QueueMonitor.RefreshFromQueue(platoon);
    }

    private void OnFailed(ServiceBehaviour behaviour)
    {
        _requestsUnderWay--;
        Utility.Console.LogError(behaviour.errorBody);
    }
}
