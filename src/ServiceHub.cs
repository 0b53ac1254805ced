/// <summary>
/// The service context as its users see it; it is the request factory.
/// </summary>
internal interface ServiceHub
{
}
