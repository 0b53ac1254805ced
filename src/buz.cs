using System;

/// <summary>
/// A value loaded from the server that listeners follow.
/// </summary>
internal interface buz
{
    void NotifyValue(uint a);

    void AddValueListener(Action<uint> a);

    void RefreshValue();
}
