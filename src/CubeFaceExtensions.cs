using UnityEngine;

internal static class CubeFaceExtensions
{
	/// <summary>
	/// Any face value outside the five named cases reads the right face.
	/// </summary>
	public static bool IsFaceSelectable(this PersistentCubeData cubeData, CubeFace face)
	{
		CubeFace selectedFace = face;

		switch (selectedFace)
		{
			case CubeFace.Back:
				return cubeData.selectableFaces.back;
			case CubeFace.Front:
				return cubeData.selectableFaces.front;
			case CubeFace.Up:
				return cubeData.selectableFaces.up;
			case CubeFace.Down:
				return cubeData.selectableFaces.down;
			case CubeFace.Left:
				return cubeData.selectableFaces.left;
			default:
				return cubeData.selectableFaces.right;
		}
	}

	/// <summary>
	/// Unlike the selectable check, an unknown face reports not occluding.
	/// </summary>
	public static bool IsFaceOccluding(this PersistentCubeData cubeData, CubeFace face)
	{
		CubeFace selectedFace = face;

		switch (selectedFace)
		{
			case CubeFace.Back:
				return cubeData.occludingFaces.back;
			case CubeFace.Front:
				return cubeData.occludingFaces.front;
			case CubeFace.Up:
				return cubeData.occludingFaces.up;
			case CubeFace.Down:
				return cubeData.occludingFaces.down;
			case CubeFace.Left:
				return cubeData.occludingFaces.left;
			case CubeFace.Right:
				return cubeData.occludingFaces.right;
			default:
				return false;
		}
	}

	/// <summary>
	/// Checks the local up axis first, then forward, then right; the first axis within the
	/// threshold of the direction decides. A direction between axes, such as a diagonal with a dot
	/// of about 0.71, matches none and returns false.
	/// </summary>
	public static bool IsOccludedFromDirection(this PersistentCubeData cubeData, Quaternion rotation, Vector3 direction)
	{
		float alignment = Vector3.Dot(rotation * Vector3.up, direction);

		if (alignment > faceThreshold)
		{
			return cubeData.IsFaceOccluding(CubeFace.Up);
		}
		else if (alignment < -faceThreshold)
		{
			return cubeData.IsFaceOccluding(CubeFace.Down);
		}

		alignment = Vector3.Dot(rotation * Vector3.forward, direction);

		if (alignment > faceThreshold)
		{
			return cubeData.IsFaceOccluding(CubeFace.Front);
		}
		else if (alignment < -faceThreshold)
		{
			return cubeData.IsFaceOccluding(CubeFace.Back);
		}

		alignment = Vector3.Dot(rotation * Vector3.right, direction);

		if (alignment > faceThreshold)
		{
			return cubeData.IsFaceOccluding(CubeFace.Right);
		}
		else if (alignment < -faceThreshold)
		{
			return cubeData.IsFaceOccluding(CubeFace.Left);
		}

		return false;
	}

	public static bool HasConnectionPointAt(this PersistentCubeData cubeData, Quaternion rotation, Vector3 direction, Vector3 offset)
	{
		ConnectionPoint connectionPoint;

		return cubeData.HasConnectionPointAt(rotation, direction, offset, out connectionPoint);
	}

	/// <summary>
	/// The offset must match exactly, and the rotated direction must be within about eight degrees
	/// (dot above 0.99). The first match wins, and the out value is null when nothing matches.
	/// </summary>
	public static bool HasConnectionPointAt(this PersistentCubeData cubeData, Quaternion rotation, Vector3 direction, Vector3 offset, out ConnectionPoint connectionPoint)
	{
		int count = cubeData.connectionPoints.Count;

		for (int index = 0; index < count; index++)
		{
			connectionPoint = cubeData.connectionPoints[index];

			if (connectionPoint.offset == offset)
			{
				float alignment = Vector3.Dot(rotation * connectionPoint.direction, direction);

				if (alignment > 0.99f)
				{
					return true;
				}
			}
		}

		connectionPoint = null;

		return false;
	}

	/// <summary>
	/// Expects a roughly unit normal in the cube's own space. The axes are tested x, y, then z, and
	/// a normal with no component of at least 0.95 hits no face.
	/// </summary>
	public static bool IsPlacementFaceHit(this PersistentCubeData cubeData, Vector3 normal)
	{
		if (normal.x >= faceThreshold)
		{
			return cubeData.placementFaces.right;
		}
		else if (normal.x <= -faceThreshold)
		{
			return cubeData.placementFaces.left;
		}
		else if (normal.y >= faceThreshold)
		{
			return cubeData.placementFaces.up;
		}
		else if (normal.y <= -faceThreshold)
		{
			return cubeData.placementFaces.down;
		}
		else if (normal.z >= faceThreshold)
		{
			return cubeData.placementFaces.front;
		}
		else if (normal.z <= -faceThreshold)
		{
			return cubeData.placementFaces.back;
		}

		return false;
	}

	/// <summary>
	/// Cosine of about 18 degrees, shared by the occlusion and placement tests.
	/// </summary>
	private static float faceThreshold = 0.95f;
}
