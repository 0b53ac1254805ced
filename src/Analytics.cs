using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle's analytics events, queued for the analytics SDK to submit.
/// </summary>
internal static class Analytics
{
    public static readonly List<GA_Submit.Item> Queue = new List<GA_Submit.Item>();

    /// <summary>
    /// A round's progress in a game mode: the round number and the player's share, 0 to 100.
    /// </summary>
    public static void qew(string gameMode, int round, int progress)
    {
        GA_Submit.Item item = new GA_Submit.Item();
        item.Type = GA_Submit.CategoryType.GA_Event;
        item.AddTime = Time.time;
        item.Parameters["mode"] = gameMode;
        item.Parameters["round"] = round;
        item.Parameters["progress"] = progress;
        Queue.Add(item);
    }
}
