using System.Collections.Generic;

internal interface ICubeCatalog
{
    CubeTypeData CubeTypeDataOf(CubeTypeID cubeType);

    IEnumerable<CubeTypeData> GetAllCubeTypeData();
}
