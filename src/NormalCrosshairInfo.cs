/*
 * Serializable, so Unity saves its one GameObject field when nested inside a component.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class NormalCrosshairInfo {
	public GameObject CrosshairParent;
}
