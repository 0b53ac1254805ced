using System;

/// <summary>
/// What the generic error dialogue shows, and what its OK button runs.
/// </summary>
internal sealed class GenericErrorData
{
    public string header;
    public string body;
    public string okButtonText;
    public Action onOkClicked;

    public GenericErrorData()
    {
    }

    public GenericErrorData(string header, string body, string okButtonText, Action onOkClicked)
    {
        this.header = header;
        this.body = body;
        this.okButtonText = okButtonText;
        this.onOkClicked = onOkClicked;
    }
}
