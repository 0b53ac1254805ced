/// <summary>
/// Compares two int arrays by reference, then null, then length, then element by element; two nulls
/// are equal.
/// </summary>
internal static class ArrayUtility
{
    public static bool Equals(int[] obA, int[] obB)
    {
        if (obA == obB) return true;
        if (obA == null || obB == null) return false;
        if (obA.Length != obB.Length) return false;
        for (int index = 0; index < obA.Length; ++index)
        {
            if (obA[index] != obB[index]) return false;
        }

        return true;
    }
}
