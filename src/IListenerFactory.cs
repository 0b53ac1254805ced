using System;

/// <summary>
/// Makes a listener of the given type with its callback set.
/// </summary>
internal interface IListenerFactory
{
    TListener CreateListener<TListener>(Action callback) where TListener : IEventListenerBase;
    TListener CreateListener<TListener, TData>(Action<TData> callback) where TListener : IDataListener<TData>;
    TListener CreateListener<TListener, TData1, TData2>(Action<TData1, TData2> callback) where TListener : IDualDataListener<TData1, TData2>;
}
