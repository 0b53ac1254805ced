/*
 * Requests the player profile as soon as dependency injection completes. A successful answer is
 * stored for GetLoadedProfile, and a failure shows the standard error window. Until a successful
 * answer arrives, GetLoadedProfile returns null.
 */
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class ProfileLoader : IInjectionListener
{
    private ProfileResponse _response;

    [Inject]
    public IServiceRequestFactory RequestFactory { private get; set; }

    void IInjectionListener.OnDependenciesInjected()
    {
        IServiceRequest profileRequest = RequestFactory.Create<ProfileRequest>().SetAnswer(new ServiceAnswer<ProfileResponse>(Success, Failure));
        profileRequest.Execute();
    }

    public ProfileResponse GetLoadedProfile() => _response;

    private void Success(ProfileResponse response)
    {
        _response = response;
    }

    private void Failure(ServiceBehaviour behaviour)
    {
        ErrorWindow.ShowStandardErrorWindow(behaviour);
    }
}
