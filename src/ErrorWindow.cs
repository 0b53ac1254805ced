using Svelto.ServiceLayer;

/// <summary>
/// The standard error window: it shows the title and body of a failed request.
/// </summary>
internal static class ErrorWindow
{
    /// <summary>
    /// The failure the window shows; null while nothing has failed.
    /// </summary>
    internal static ServiceBehaviour Shown { get; private set; }

    public static void ShowStandardErrorWindow(ServiceBehaviour behaviour)
    {
        Shown = behaviour;
        Utility.Console.LogError(behaviour.errorTitle + ": " + behaviour.errorBody);
    }
}
