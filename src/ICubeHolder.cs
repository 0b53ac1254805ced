using System;

/// <summary>
/// Holds the cube the builder places next: it tells when another is selected.
/// </summary>
internal interface ICubeHolder
{
    event Action<CubeTypeID> OnCubeSelectedChanged;
}
