using UnityEngine;

/// <summary>
/// Shows the altitude its manager reads, in whole metres on the label of its object, until the
/// round is cleaned up.
/// </summary>
internal sealed class AltimeterHud : MonoBehaviour
{
    private AltimeterManager altimeterManager;
    private CleanupService cleanupService;
    private UILabel label;

    public void SetAltimeterManager(AltimeterManager manager, CleanupService cleanup)
    {
        altimeterManager = manager;
        cleanupService = cleanup;
        cleanupService.AddListener(OnCleanup);
    }

    private void Awake()
    {
        label = GetComponent<UILabel>();
    }

    private void Update()
    {
        if (altimeterManager != null)
        {
            label.text = Mathf.RoundToInt(altimeterManager.GetAltitude()).ToString();
        }
    }

    private void OnCleanup()
    {
        cleanupService.RemoveListener(OnCleanup);
        altimeterManager = null;
        Destroy(gameObject);
    }
}
