/*
 * Stores one two-argument callback through SetCallback; subclasses fire it with InvokeCallback,
 * which needs a callback set first.
 */
using System;

abstract class CallbackHandler<T0,T1>:ServiceBase2
{
  Action<T0,T1> action;
  protected CallbackHandler() { }
  public void SetCallback(Action<T0,T1> action)
  {
    this.action=action;
  }
  protected void InvokeCallback(T0 sender,T1 messge)
  {
    action(sender,messge);
  }
}
