using UnityEngine;

/// <summary>
/// The generic error dialogue: its child labels (header, body and OK button, in that order) show
/// the error it is opened with, and its OK button runs the error's OK handlers.
/// </summary>
internal sealed class GenericErrorDialogue : MonoBehaviour
{
    private GenericErrorData _data;

    public void Open(GenericErrorData data)
    {
        _data = data;
        transform.GetChild(0).GetComponent<UILabel>().text = data.header;
        transform.GetChild(1).GetComponent<UILabel>().text = data.body;
        transform.GetChild(2).GetComponent<UILabel>().text = data.okButtonText;
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The OK button's click.
    /// </summary>
    public void OnOkClicked()
    {
        _data.onOkClicked();
    }
}
