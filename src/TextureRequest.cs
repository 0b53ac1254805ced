/// <summary>
/// Names the texture to load by its cache key.
/// </summary>
internal sealed class TextureRequest
{
    public readonly string rdd;

    public TextureRequest(string key)
    {
        rdd = key;
    }
}
