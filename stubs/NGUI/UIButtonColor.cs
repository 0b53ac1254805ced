// Stand-in for NGUI's UIButtonColor: the visual state of a button (no drawing).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Disabled
    }

    public State state { get; private set; }

    /// <summary>Applies the state; with instant false the colour change would tween.</summary>
    public void SetState(State state, bool instant)
    {
        this.state = state;
    }
}
