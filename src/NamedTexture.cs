/*
 * An immutable pair of a texture and its label text, both set in the constructor.
 */
using UnityEngine;

internal struct NamedTexture
{
	public readonly Texture2D Icon;

	public readonly string Label;

	public NamedTexture(Texture2D icon, string localization)
	{
		Icon = icon;
		Label = localization;
	}
}
