/// <summary>
/// One input sample: two axes and three button states.
/// </summary>
internal sealed class MotionSample
{
	public float horizontalInput;

	public float verticalInput;

	public bool button1;

	public bool button2;

	public bool button3;

	public MotionSample(float horizontal, float vertical, bool firstButton, bool secondButton, bool thirdButton)
	{
		horizontalInput = horizontal;
		verticalInput = vertical;
		button1 = firstButton;
		button2 = secondButton;
		button3 = thirdButton;
	}

	public MotionSample()
	{
	}
}
