namespace Mothership.Garage.Thumbnail
{
    /// <summary>
    /// The type of a garage thumbnail (ThumbnailInfo).
    /// </summary>
    internal enum ThumbnailType
    {
    }
}
