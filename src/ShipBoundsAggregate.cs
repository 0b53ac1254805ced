using System;
using System.Collections.Generic;
using UnityEngine;
using Svelto.Tasks;

/// <summary>
/// A single leaf node whose bounds enclose every cube that is not ignored, detached or hidden.
/// </summary>
internal sealed class ShipBoundsAggregate : BoundsNode
{
	public ShipBoundsAggregate(CubeBoundsInfo[] cubes)
	{
		SetCollapsed(true);
		SetEnabled(false);
		SetRoot(false);

		SetEntries(new List<BoundsEntry>());

		for (int index = 0; index < cubes.Length; index++)
		{
			CubeBoundsInfo cube = cubes[index];

			// A root marker sets root even when that cube is excluded from the bounds.
			if (cube.isRootMarker)
			{
				SetRoot(true);
			}

			if (!cube.isIgnored && !cube.isDetached && !cube.isHidden)
			{
				// The first counted cube seeds the bounds, so the origin is not pulled into them.
				if (!hasBounds)
				{
					hasBounds = true;
					bounds = new Bounds(cube.bounds.center, cube.bounds.size);
				}
				else
				{
					bounds.Encapsulate(cube.bounds);
				}
			}
		}

		// With no counted cubes, the node is marked root and the bounds stay zero, giving a volume
		// of 0.
		if (!hasBounds)
		{
			SetRoot(true);
		}

		Vector3 size = bounds.size;
		// The volume is the product of the box's sides. For example, a box of 2 by 3 by 4 gives
		// 24.
		SetVolume(size.x * size.y * size.z);
	}

	public void SetEnabled(bool value)
	{
		isEnabled = value;
	}

	public bool IsEnabled()
	{
		return isEnabled;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public Bounds GetBounds()
	{
		return bounds;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public List<BoundsEntry> GetEntries()
	{
		return entries;
	}

	private void SetEntries(List<BoundsEntry> value)
	{
		entries = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public double GetWeight()
	{
		return 1.0;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetCollapsed(bool value)
	{
		isCollapsed = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsCollapsed()
	{
		return isCollapsed;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsValid()
	{
		return true;
	}

	private void SetRoot(bool value)
	{
		isRoot = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsRoot()
	{
		return isRoot;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public BoundsNode GetParent()
	{
		return null;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public float GetVolume()
	{
		return volume;
	}

	private void SetVolume(float value)
	{
		volume = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public BoundsOwner GetOwner()
	{
		return owner;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetOwner(BoundsOwner value)
	{
		owner = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public BoundsNode GetNext()
	{
		return null;
	}

	/// <summary>
	/// After this call, AddEntry fails because the list is null.
	/// </summary>
	public void ClearEntries()
	{
		SetEntries(null);
	}

	public void Refresh()
	{
	}

	/// <summary>
	/// Attach and Detach always throw, so this node never takes children.
	/// </summary>
	public BoundsOwner Attach(BoundsNode node)
	{
		throw new Exception(StringDecoder.GetString(-1602748601));
	}

	public void Detach(BoundsNode node)
	{
		throw new Exception(StringDecoder.GetString(-1602748601));
	}

	public void AddEntry(BoundsEntry entry)
	{
		GetEntries().Add(entry);
	}

	private Bounds bounds;
	private bool hasBounds;
	private bool isEnabled;
	private List<BoundsEntry> entries;
	private bool isCollapsed;
	private bool isRoot;
	private float volume;
	private BoundsOwner owner;
}
