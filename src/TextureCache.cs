using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The textures loaded this session, by cache key.
/// </summary>
internal static class TextureCache
{
    public static readonly Dictionary<string, Texture2D> joi = new Dictionary<string, Texture2D>();
}
