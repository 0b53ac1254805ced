/// <summary>
/// The error the generic error dialogue shows: its code names the string-table entries of the
/// dialogue's header and body.
/// </summary>
internal sealed class ErrorContext
{
    public readonly int eoa;

    public ErrorContext(int code)
    {
        eoa = code;
    }
}
