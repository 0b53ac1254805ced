/*
 * Sends a request built by the injected factory with a float parameter. SendOnce sends half the
 * given duration at most once per instance, while SendImmediate sends 0 on every call and never
 * touches the once flag. Successful answers are ignored, and failures show the standard error
 * window.
 */
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class RequestSender
{
    private bool _sent;

    [Inject]
    internal IServiceRequestFactory RequestFactory { private get; set; }

    [Inject]
    internal GarageModel Configuration { private get; set; }

    public void SendOnce(float duration)
    {
        if (_sent)
            return;
        SendRequest(duration * 0.5f);
        // Nothing clears _sent, not even the failure handler, so a failed request still blocks
        // later SendOnce calls.
        _sent = true;
    }

    public void SendImmediate()
    {
        SendRequest(0);
    }

    private void SendRequest(float duration)
    {
        IRequestHandler request = RequestFactory.Create<IRequestHandler, float>(duration);
        request.SetAnswer(new ServiceAnswer<bool>(result => { }, Failure));
        request.Execute();
    }

    private void Failure(ServiceBehaviour error)
    {
        ErrorWindow.ShowStandardErrorWindow(error);
    }
}
