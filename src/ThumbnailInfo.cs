/*
 * Plain data holder pairing a thumbnail texture with its caption and type.
 */
using UnityEngine;

sealed class ThumbnailInfo
{
    public Texture2D thumbnail;

    public string caption;

    public Mothership.Garage.Thumbnail.ThumbnailType thumbnailType;
}
