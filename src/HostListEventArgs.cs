/*
 * Wraps a host array as event data, storing the given reference.
 */
using System;
using UnityEngine;

internal sealed class HostListEventArgs : EventArgs
{
    public HostData[] Hosts;

    public HostListEventArgs(HostData[] hosts)
    {
        Hosts = hosts;
    }
}
