using UnityEngine;

/// <summary>
/// Hides a MeshRenderer after ttl Step calls. With ttl 3, the third Step disables it.
/// </summary>
sealed class DelayedRendererHider
{
    public DelayedRendererHider(int _ttlInSec, MeshRenderer _renderer)
    {

        this.ttl = _ttlInSec;
        this.renderer = _renderer;
    }

    public void Step()
    {
        // A ttl of zero or less never hides anything.
        if (this.ttl <= 0)
        {
            return;
        }
        this.ttl--;
        if (this.ttl == 0 && this.renderer != null)
        {
            this.renderer.enabled = false;
        }
    }

    private int ttl;
    private MeshRenderer renderer;
}
