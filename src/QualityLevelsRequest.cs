using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Svelto.ServiceLayer;

/// <summary>
/// A service that fetches quality levels from the server.
/// </summary>
internal sealed class QualityLevelsRequest : AAsyncAbstractPlayerIOTask, IAnswerOnComplete<QualityLevelsData>, IQualityLevelsRequest
{
	public QualityLevelsRequest() : base(StringDecoder.GetString(-1602800032), StringDecoder.GetString(-1602751175))
	{
	}

	/// <summary>
	/// Set the answer the Service should fire when complete.
	/// </summary>
	public IServiceRequest SetAnswer(IServiceAnswer<QualityLevelsData> serviceAnswer)
	{
		answerHandler = serviceAnswer;

		return this;
	}

	protected override PlayerIOClient.Message CreateRequestMessage()
	{
		return PlayerIOClient.Message.Create(StringDecoder.GetString(-1602751163));
	}

	protected override void ProcessResponse(PlayerIOClient.Message message)
	{
		QualityLevelsData result = ParseQualityLevels(message);

		responseCallback = delegate
		{
			IServiceAnswer<QualityLevelsData> qualityAnswer = answerHandler as IServiceAnswer<QualityLevelsData>;

			if (qualityAnswer != null && qualityAnswer.succeed != null)
			{
				qualityAnswer.succeed(result);
			}
		};
	}

	/// <summary>
	/// Each level is laid out as its level number, then a multiplier count, then that many floats.
	/// Levels below zero go to a separate list.
	/// </summary>
	private QualityLevelsData ParseQualityLevels(PlayerIOClient.Message message)
	{
		uint index = 0;
		List<AutoQualityChooser.QualityLevelData> levels = new List<AutoQualityChooser.QualityLevelData>();
		List<AutoQualityChooser.QualityLevelData> negativeLevels = new List<AutoQualityChooser.QualityLevelData>();
		int levelCount = message.GetInt(index++);

		for (int levelIndex = 0; levelIndex < levelCount; levelIndex++)
		{
			AutoQualityChooser.QualityLevelData levelData = new AutoQualityChooser.QualityLevelData();
			levelData.level = message.GetInt(index++);
		
			int multiplierCount = message.GetInt(index++);

			for (int multiplierIndex = 0; multiplierIndex < multiplierCount; multiplierIndex++)
			{
				// Indices past 3 reuse the index-0 key, so a later value overwrites the first.
				levelData.levelMults[GetMultiplierKey(multiplierIndex)] = message.GetFloat(index++);
			}

			if (levelData.level >= 0)
			{
				levels.Add(levelData);
			}
			else
			{
				negativeLevels.Add(levelData);
			}
		}

		QualityLevelsData data = new QualityLevelsData();
		data.levels = levels;
		data.negativeLevels = negativeLevels;

		return data;
	}

	private string GetMultiplierKey(int multiplierIndex)
	{
		int key = multiplierIndex;

		switch (key)
		{
			case 0:
				return StringDecoder.GetString(-1602810786);
			case 1:
				return StringDecoder.GetString(-1602810810);
			case 2:
				return StringDecoder.GetString(-1602810802);
			case 3:
				return StringDecoder.GetString(-1602810762);
			default:
				return StringDecoder.GetString(-1602810786);
		}
	}
}
