/// <summary>
/// What a toggle switches: xml() turns it on, xmn() off.
/// </summary>
internal interface Toggleable
{
    void xml();

    void xmn();
}
