/*
 * Pairs a name with a list of content parts, and both fields are readonly.
 */
using System.Collections.Generic;

internal struct NamedItemList
{
	public readonly IList<ContentPart> parts;

	public readonly string name;

	public NamedItemList(string _name, IList<ContentPart> _parts)
	{
		name = _name;
		parts = _parts;
	}
}
