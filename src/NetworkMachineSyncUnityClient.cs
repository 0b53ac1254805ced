/*
 * Receives a Unity RPC carrying base64 text, decodes it and hands the bytes to the injected
 * receiver.
 */
using System;
using UnityEngine;
using Svelto.IoC;

public sealed class NetworkMachineSyncUnityClient : MonoBehaviour
{
    [Inject] internal MachineSyncReceiver machineSync { private get; set; }

    [RPC]
    void ReceiveIndividualMachineDataFromServer(string serializedData)
    {
        // Throws FormatException if the text is not valid base64.
        byte[] decodedData = Convert.FromBase64String (serializedData);
        machineSync.ApplyNewData (decodedData);
    }
}
