internal enum ActivationResult
{
    None,
    Success
}
