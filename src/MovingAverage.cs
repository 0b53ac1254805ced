/// <summary>
/// Keeps a fixed-size ring of differences between consecutive samples.
/// </summary>
internal sealed class MovingAverage
{
    private float lastValue;
    private int nextIndex;
    private int count;
    private float[] deltas;
    public MovingAverage(int A_0)
    {
        this.deltas = new float[A_0];
    }

    public void AddSample(float A_0)
    {
        // The first delta is measured from 0, because lastValue starts at zero.
        this.deltas[this.nextIndex] = A_0 - this.lastValue;
        this.lastValue = A_0;
        if (this.count < this.deltas.Length)
        {
            this.count++;
        }
        this.nextIndex++;
        if (this.nextIndex == this.deltas.Length)
        {
            this.nextIndex = 0;
        }
    }

    public bool IsFull()
    {
        return this.count == this.deltas.Length;
    }

    /// <summary>
    /// Always divides by the full capacity, so before IsFull the empty slots count as zeros and
    /// pull the result toward 0.
    /// </summary>
    public float Average()
    {
        float num = 0f;
        for (int i = 0; i < this.deltas.Length; i++)
        {
            num += this.deltas[i];
        }
        return num / (float)this.deltas.Length;
    }
}
