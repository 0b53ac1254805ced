// Stand-in for NGUI's UIButton: a button that reacts to clicks only while enabled.
public class UIButton : UIButtonColor
{
    public bool isEnabled { get; set; } = true;
}
