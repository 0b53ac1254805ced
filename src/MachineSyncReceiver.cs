/// <summary>
/// Takes in the machine sync data the server sends (MachineSyncData bytes) and keeps the newest by
/// sequence number; data that arrives after newer data is dropped.
/// </summary>
internal sealed class MachineSyncReceiver
{
    private MachineSyncData _latest;

    public void ApplyNewData(byte[] data)
    {
        MachineSyncData received = new MachineSyncData(data);
        if (_latest == null || received.sequenceNumber > _latest.sequenceNumber)
            _latest = received;
    }

    public MachineSyncData GetLatest()
    {
        return _latest;
    }
}
