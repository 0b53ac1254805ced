/// <summary>
/// Pairs an upload's result state with its content length, both set by the constructor.
/// </summary>
internal sealed class UploadResponse
{
    public UploadResponseState State;
    public long        ContentLength;

    public UploadResponse(UploadResponseState state, long contentLength)
    {
        State = state;
        ContentLength = contentLength;
    }
}
