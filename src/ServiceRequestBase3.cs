/// <summary>
/// A server call named by its service and method codes; the operation code is the request's
/// MessageCode.
/// </summary>
internal abstract class ServiceRequestBase3 : ServerCallRequest
{
    protected ServiceRequestBase3(OpCode service, Method method, int retries) : base(service.ToString(), method.ToString(), retries)
    {
    }

    protected abstract byte MessageCode { get; }

    protected override byte GetOperationCode()
    {
        return MessageCode;
    }
}
