/// <summary>
/// A mothership state that can be switched on and off.
/// </summary>
internal interface um
{
    ActivationResult __n070acfa4874ccaed3599d309();

    bool ExitMothershipState();

    bool IsActivated();
}
