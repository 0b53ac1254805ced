using UnityEngine;

/// <summary>
/// An avatar in the garage that can be hidden, with the camera under it; the camera's place at start
/// is its default.
/// </summary>
internal sealed class AvatarHider : MonoBehaviour
{
    public Transform cameraTransform;
    private Vector3 _defaultPosition;
    private Quaternion _defaultRotation;

    void Awake()
    {
        _defaultPosition = cameraTransform.localPosition;
        _defaultRotation = cameraTransform.localRotation;
    }

    public void HideAvatar()
    {
        gameObject.SetActive(false);
    }

    public void ShowAvatar()
    {
        gameObject.SetActive(true);
    }

    public void ResetCameraPositionAndRotationToDefault()
    {
        cameraTransform.localPosition = _defaultPosition;
        cameraTransform.localRotation = _defaultRotation;
    }
}
