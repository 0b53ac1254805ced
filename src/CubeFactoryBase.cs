/*
 * Builds cube GameObjects from catalog data. CreateCube looks up the cube type's prefab and picks
 * its editor or simulation variant by the subclass's abstract check. It then parents the result
 * under the world container and attaches a fresh CubeInstance initialised from the prefab's one.
 * BuildCube adds placement and names the object after the numeric type ID. Both injected
 * properties must be set before either method runs.
 */
using System;
using UnityEngine;
using Svelto.Factories;
using Svelto.IoC;

internal abstract class CubeFactoryBase : ICubeFactory
{
	[Inject]
	internal ICubeCatalog CubeCatalog
	{
		get
		{
			return this.cubeCatalog;
		}
		set
		{
			this.cubeCatalog = value;
		}
	}

	[Inject]
	internal IGameObjectFactory GameObjectFactory
	{
		get
		{
			return this.gameObjectFactory;
		}
		set
		{
			this.gameObjectFactory = value;
		}
	}

	public GameObject BuildCube(CubeTypeID xCubeTypeID, Vector3 position, Quaternion rotation, TargetType targetType)
	{
		GameObject gameObject = this.CreateCube(xCubeTypeID, false);
		Transform transform = gameObject.transform;
		transform.position = position;
		transform.rotation = rotation;
		// The name is the numeric ID as text, so an ID of 42 names the object "42".
		gameObject.name = xCubeTypeID.ID.ToString();
		return gameObject;
	}

	public GameObject CreateCube(CubeTypeID xCubeTypeID)
	{
		return this.CreateCube(xCubeTypeID, false);
	}

	protected GameObject CreateCube(CubeTypeID xCubeTypeID, bool clone)
	{
		CubeTypeData cubeTypeData = this.cubeCatalog.CubeTypeDataOf(xCubeTypeID);
		CubeInstance component = cubeTypeData.prefab.GetComponent<CubeInstance>();
		GameObject gameObject;
		if (!clone)
		{
			gameObject = this.gameObjectFactory.Build((!this.__ndda3db50c62d6d83803308ec()) ? component.simulationCube : component.editorCube);
		}
		else
		{
			gameObject = UnityEngine.Object.Instantiate<GameObject>((!this.__ndda3db50c62d6d83803308ec()) ? component.simulationCube : component.editorCube);
		}
		gameObject.transform.parent = WorldContainer.xpa().xpb();
		CubeInstance cubeInstance = gameObject.AddComponent<CubeInstance>();
		cubeInstance.Init(component);
		return gameObject;
	}

	protected abstract bool __ndda3db50c62d6d83803308ec();

	private ICubeCatalog cubeCatalog;

	private IGameObjectFactory gameObjectFactory;
}
