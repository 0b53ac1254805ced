using System;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class ValueStatusNotifier : IInjectionListener, buz
{
	private uint value;

	private IServiceRequestFactory serviceRequestFactory;

	private bho battleService;

	/// <summary>
	/// Starts with an empty delegate, so invoking it never throws on null even with no listeners.
	/// </summary>
	private event Action<uint> onValueChanged = delegate
	{
	};

	[Inject]
	public IServiceRequestFactory ServiceRequestFactory
	{
		private get
		{
			return serviceRequestFactory;
		}
		set
		{
			serviceRequestFactory = value;
		}
	}

	[Inject]
	public bho BattleService
	{
		private get
		{
			return battleService;
		}
		set
		{
			battleService = value;
		}
	}

	/// <summary>
	/// Requests the value as soon as dependencies arrive. Listeners added later miss this first
	/// notification unless they call RefreshValue.
	/// </summary>
	void IInjectionListener.OnDependenciesInjected()
	{
		IServiceRequest serviceRequest = ServiceRequestFactory.Create<bmm>().SetAnswer(new ServiceAnswer<uint>(OnValueReceived, OnRequestFailed));
		serviceRequest.Execute();
	}

	public void NotifyValue(uint a)
	{
		value = a;
		onValueChanged(value);
	}

	public void AddValueListener(Action<uint> a)
	{
		onValueChanged += a;
	}

	private void OnValueReceived(uint result)
	{
		value = result;
		onValueChanged(value);
	}

	/// <summary>
	/// A failed request shows the standard error window. The value stays as it was.
	/// </summary>
	private void OnRequestFailed(ServiceBehaviour serviceBehaviour)
	{
		ErrorWindow.ShowStandardErrorWindow(serviceBehaviour);
	}

	public void RefreshValue()
	{
		IServiceRequest serviceRequest = ServiceRequestFactory.Create<bmm>().SetAnswer(new ServiceAnswer<uint>(OnValueReceived, OnRequestFailed));
		serviceRequest.Execute();
	}
}
