using UnityEngine;

internal interface ICubeFactory
{
    GameObject BuildCube(CubeTypeID xCubeTypeID, Vector3 position, Quaternion rotation, TargetType targetType);

    GameObject CreateCube(CubeTypeID xCubeTypeID);
}
