/// <summary>
/// The state an UploadResponse reports.
/// </summary>
internal enum UploadResponseState
{
}
