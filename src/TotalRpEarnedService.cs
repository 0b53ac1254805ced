/*
 * Holds the player's total RP earned as a one-element array and notifies listeners. It requests
 * the total once dependencies are injected. OnTotalRPEarnedLoaded calls back at once if a value
 * exists, and otherwise queues the listener until Loaded runs. UpdateTotalRPEarned replaces the
 * value and ChangeTotalRPEarned adjusts it; both raise the change listeners, and
 * ChangeTotalRPEarned does nothing before a value exists.
 */
using System;
using Svelto.IoC;
using Svelto.ServiceLayer;

sealed class TotalRpEarnedService:IInjectionListener,ITotalRPEarned
{
  uint[] totalRpEarned;
  [Inject]
  public IServiceRequestFactory RequestFactory
  {
    private get { return requestFactory; }
    set { requestFactory=value; }
  }
  IServiceRequestFactory requestFactory;
  /// <summary>
  /// Both delegates start as empty lambdas so they can be invoked without null checks.
  /// </summary>
  Action<uint> action=(u) => {};
  Action<uint> onChanged=(u) => {};
  void IInjectionListener.OnDependenciesInjected()
  {
    Retrieve();
  }
  void Retrieve()
  {
    IServiceRequest serviceRequest=RequestFactory.Create<TotalRpRequest>().SetAnswer(new ServiceAnswer<uint[]>(Loaded,Failed));
    serviceRequest.Execute();
  }
  void Loaded(uint[] value)
  {
    // Only the first load is applied, so a value set earlier through UpdateTotalRPEarned is not
    // overwritten by a late answer; the listeners queued before then get that value.
    if (totalRpEarned==null)
    {
      totalRpEarned=value;
      action(totalRpEarned[0]);
      // A change of zero only raises the change listeners with the loaded value.
      ChangeTotalRPEarned(0);
    }
    else
    {
      action(totalRpEarned[0]);
    }
  }
  void Failed(ServiceBehaviour behaviour)
  {
    ErrorWindow.ShowStandardErrorWindow(behaviour);
  }
  public void OnTotalRPEarnedLoaded(Action<uint> onLoaded)
  {
    if (totalRpEarned!=null)
    {
      onLoaded(totalRpEarned[0]);
    }
    else
    {
      action+=onLoaded;
    }
  }
  public void OnTotalRPEarnedChanged(Action<uint> onChanged)
  {
    this.onChanged+=onChanged;
  }
  public void UpdateTotalRPEarned(uint newTotalRP)
  {
    totalRpEarned=new uint[1];
    totalRpEarned[0]=newTotalRP;
    onChanged(totalRpEarned[0]);
  }
  public void ChangeTotalRPEarned(int change)
  {
    if (totalRpEarned!=null)
    {
      // The sum is computed as int and cast back, so a total of 10 with a change of -3 becomes 7.
      int num=(int)totalRpEarned[0]+change;
      totalRpEarned[0]=(uint)num;
      onChanged(totalRpEarned[0]);
    }
  }
}
