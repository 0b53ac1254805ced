/*
 * Two PlayerIO tasks that request data from the server and deliver it to the answer given through
 * SetAnswer. One reads five integers from the reply and joins them into a string. The other
 * decodes a table of per-cube weapon statistics into a dictionary keyed by cube type and keeps it
 * in a static GameState field, so later requests answer from it without a round trip. In both, the
 * answer's succeed call is wrapped in responseCallback.
 */
using PlayerIOClient;
using Svelto.ServiceLayer;
using UnityEngine;
using System.Collections.Generic;
using System;
using Svelto.Tasks;

#region requests

sealed class CodeStringRequest : AAsyncAbstractPlayerIOTask, IServiceRequestHandle, IAnswerOnComplete<string>
{
	public CodeStringRequest () : base ("Inventory", "GetCubeWeaponShotMaterialIndex")
	{}

	public IServiceRequest SetAnswer (IServiceAnswer<string> a)
	{
		answerHandler = a;
		return this;
	}

	protected override Message CreateRequestMessage ()
	{
		return PlayerIOClient.Message.Create ("GetCubeWeaponShotMaterialIndex");
	}

	protected override void ProcessResponse (PlayerIOClient.Message message)
	{
		// Joins the five integers at message indices 0 to 4 into one comma-separated string, for
		// example 3,0,7,1,2, with no trailing comma.
		string result = string.Empty;
		result += message.GetInt (0) + ",";
		result += message.GetInt (1) + ",";
		result += message.GetInt (2) + ",";
		result += message.GetInt (3) + ",";
		result += message.GetInt (4);
		
		// The answer is deferred into responseCallback, so succeed fires only when the base class runs
		// the completion, not during extraction.
		responseCallback = () => 
			{
				IServiceAnswer<string> answer = answerHandler as IServiceAnswer<string>;
				if (answer != null && answer.succeed != null)
					answer.succeed(result);
			};
	}
}
#endregion

#region cube type catalog

sealed class CubeTypeCatalogRequest : AAsyncAbstractPlayerIOTask, IAnswerOnComplete<Dictionary<CubeTypeID, CubeTypeStats>>, IProgressTask, ITask
{
	/// <summary>
	/// Subscribers added through OnComplete; ExecuteTask invokes them with true.
	/// </summary>
	private Action<bool> _done;
	
	private bool _isDone;

	public bool isDone
	{
		get { return _isDone; }
	}

	private void SetDone(bool success)
	{
		_isDone = success;
	}
	
	private float _progress;
	
	public float progress
	{
		get { return _progress; }
	}
	
	private void SetProgress(float progress)
	{
		_progress = progress;
	}
	
	public IAbstractTask OnComplete(Action<bool> subscriber)
	{
		_done += subscriber;
		return this;
	}

	public CubeTypeCatalogRequest () : base ("GetSettings", "cube_pc")
	{}
	
	public IServiceRequest SetAnswer(IServiceAnswer<Dictionary<CubeTypeID, CubeTypeStats>> answer)
	{
		answerHandler = answer;
		return this;
	}
	
	/// <summary>
	/// With a cached catalog in GameState, the answer gets the cached dictionary at once and the
	/// task completes without contacting the server; otherwise the base class sends the request.
	/// </summary>
	public override void Execute()
	{
		UnityEngine.Debug.Log ("CubeWeaponSettingsTask - execute");

        if (GameState.cubeWeaponSettingsList == null)
        {
            base.Execute();
        }
        else
        {
            IServiceAnswer<Dictionary<CubeTypeID, CubeTypeStats>> answer = answerHandler as IServiceAnswer<Dictionary<CubeTypeID, CubeTypeStats>>;
            answer.succeed(GameState.cubeWeaponSettingsList);
            ExecuteTask();
        }
	}

	protected override Message CreateRequestMessage()
	{
		return PlayerIOClient.Message.Create("GetSettings");
	}
	
	protected override void ProcessResponse(Message response)
	{
		UnityEngine.Debug.Log ("CubeWeaponSettingsTask - receiving data");

		Dictionary<CubeTypeID, CubeTypeStats> dictionary = new Dictionary<CubeTypeID, CubeTypeStats>();

		uint index = 0;
		// The message starts with the entry count, followed by 22 values per entry in a fixed
		// order, so entry i begins at index 1 + 22 * i; for example, the third entry starts at
		// index 45.
		int length = response.GetInt(index++);
		
		// A count of zero or less leaves the dictionary empty, but it still replaces the cache.
		for (int i = 0; i < length; ++i)
		{
			//we need to insert in the correct order the data gotted from the server.
			
			var cubeTypeId               = response.GetUInt   (index++);
			var damage                   = response.GetFloat  (index++);
			var weaponSpread             = response.GetUInt   (index++);
			var interval                 = response.GetFloat  (index++);
			var magazineSize             = response.GetInt    (index++);
			var isAutomatic              = response.GetBoolean(index++);
			var reverseReloadCount		 = response.GetInt    (index++);
			var rewindTime               = response.GetFloat  (index++);
			var allowRewindShotFirePhysics = response.GetBoolean(index++);
			var useRewindShots           = response.GetBoolean(index++);
			var canFireWhileJumping      = response.GetBoolean(index++);
			var secondaryFlag            = response.GetBoolean(index++);
			var weaponCategory           = (WeaponCategory)response.GetUInt(index++);
			var raycastAlgorithm         = response.GetUInt   (index++);
			var backFromWallOffset       = response.GetUInt   (index++);
			var bulletSize				 = response.GetFloat  (index++);
			var bulletSpeed   			 = response.GetFloat  (index++);
			var bulletGravity 			 = response.GetFloat  (index++);
			var baseWeapon               = response.GetBoolean(index++);
			var allowSpawnWhileTraveling    = response.GetBoolean(index++);
			var bezizerSweptSegments      = response.GetUInt(index++);
			var enableFireWhileRolling = response.GetBoolean(index++);
			
			// Dictionary.Add throws on a repeated cube type id. The arguments follow the
			// CubeTypeStats constructor order, not the read order, so rewindTime comes before
			// interval here.
			dictionary.Add((CubeTypeID)cubeTypeId, new CubeTypeStats(damage, weaponSpread, rewindTime, interval, magazineSize, reverseReloadCount, weaponCategory, raycastAlgorithm, isAutomatic, allowRewindShotFirePhysics, useRewindShots, canFireWhileJumping, secondaryFlag, backFromWallOffset, bulletSize, bulletSpeed, bulletGravity, baseWeapon, allowSpawnWhileTraveling, bezizerSweptSegments, null, null, enableFireWhileRolling));
		}

		// Stored before answering, so later Execute calls take the cached branch.
		GameState.cubeWeaponSettingsList = dictionary;

		responseCallback =
			() =>
			{
				IServiceAnswer<Dictionary<CubeTypeID, CubeTypeStats>> answer = answerHandler as IServiceAnswer<Dictionary<CubeTypeID, CubeTypeStats>>;
				if (answer != null && answer.succeed != null)
					answer.succeed(dictionary);
			};

		ExecuteTask();   
	}

	/// <summary>
	/// Shared completion for both the cached and the network path: it sets the done flag and
	/// progress 1, then calls OnComplete subscribers with true.
	/// </summary>
	private void ExecuteTask()
	{
		SetDone(true);
		SetProgress(1);
		if (_done != null)
			_done(true);
	}
}
#endregion
