/// <summary>
/// One flag for each face of a cube type.
/// </summary>
internal struct CubeFaceSet
{
    public bool up;
    public bool down;
    public bool front;
    public bool back;
    public bool left;
    public bool right;

    /// <summary>
    /// Reads the faces from their letters: U, D, F, B, L and R.
    /// </summary>
    public CubeFaceSet(string faces)
    {
        up = faces.Contains("U");
        down = faces.Contains("D");
        front = faces.Contains("F");
        back = faces.Contains("B");
        left = faces.Contains("L");
        right = faces.Contains("R");
    }
}
