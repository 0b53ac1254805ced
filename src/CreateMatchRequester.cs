/*
 * Sends a create-match request built from three flags, with the answer attached before Execute
 * runs. Success is ignored, and any failure opens the standard error window.
 */
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class CreateMatchRequester
{
	[Inject]
	public IServiceRequestFactory ServiceRequestFactory { private get; set; }

	public void RequestCreateMatch(bool firstOption, bool secondOption, bool thirdOption)
	{
		CreateMatchRequest request = ServiceRequestFactory.Create<CreateMatchRequest, CreateMatchParameters>(new CreateMatchParameters(firstOption, secondOption, thirdOption));
		request.SetAnswer(new ServiceAnswer<bool>(
			succeeded => { },
			behaviour => ErrorWindow.ShowStandardErrorWindow(behaviour)));
		request.Execute();
	}
}
