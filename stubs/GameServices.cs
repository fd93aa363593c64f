// Stand-in for the mobile sign-in, leaderboard and rate-dialog plugins (UnionAssets.FLE events,
// UM_GameServiceManager, MobileNativeRateUs): no store or sign-in service is reached. Connecting
// always succeeds, scores and achievements are kept in memory, and the rate dialog is only logged;
// the player's answer is dispatched to it as "complete" by the host.
using System;
using System.Collections.Generic;
using UnionAssets.FLE;
using UnityEngine;

namespace UnionAssets.FLE
{
	public class EventDispatcherBase
	{
		Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

		void Add(string eventName, Delegate handler)
		{
			if (!listeners.ContainsKey(eventName)) listeners[eventName] = new List<Delegate>();
			listeners[eventName].Add(handler);
		}

		public void addEventListener(string eventName, EventHandlerFunction handler)
		{
			Add(eventName, handler);
		}

		public void addEventListener(string eventName, DataEventHandlerFunction handler)
		{
			Add(eventName, handler);
		}

		public void dispatch(string eventName, object data = null)
		{
			if (!listeners.ContainsKey(eventName)) return;
			foreach (Delegate handler in listeners[eventName].ToArray()) {
				if (handler is EventHandlerFunction) ((EventHandlerFunction)handler)();
				else ((DataEventHandlerFunction)handler)(new CEvent { name = eventName, data = data });
			}
		}
	}
}

public delegate void EventHandlerFunction();
public delegate void DataEventHandlerFunction(CEvent e);

public class CEvent
{
	public string name;
	public object data;
}

public class SA_Singleton<T> : EventDispatcherBase where T : new()
{
	public static T instance = new T();
}

public enum UM_ConnectionState { UNDEFINED, CONNECTING, CONNECTED, DISCONNECTED }

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
	public UM_ConnectionState ConnectionSate = UM_ConnectionState.DISCONNECTED;
	public Dictionary<string, long> scores = new Dictionary<string, long>();
	public List<string> achievements = new List<string>();

	public void Connect()
	{
		// Connects at once, inside this call, so only listeners added before it hear
		// player_connected; a real sign-in finishes later.
		ConnectionSate = UM_ConnectionState.CONNECTED;
		Debug.Log("game service: player connected");
		dispatch("player_connected");
	}

	/// <summary>Keeps the best score per board.</summary>
	public void SubmitScore(string leaderboardId, long score)
	{
		if (!scores.ContainsKey(leaderboardId) || scores[leaderboardId] < score) scores[leaderboardId] = score;
	}

	public void ShowLeaderBoardUI(string leaderboardId)
	{
		long score;
		scores.TryGetValue(leaderboardId, out score);
		Debug.Log("leaderboard " + leaderboardId + ": " + score);
	}

	public void ReportAchievement(string achievementId)
	{
		achievements.Add(achievementId);
		Debug.Log("achievement: " + achievementId);
	}
}

public enum MNDialogResult { RATED, REMIND, DECLINED }

public class MobileNativeRateUs : EventDispatcherBase
{
	string title, message, appleId, androidAppUrl;

	public MobileNativeRateUs(string title, string message)
	{
		this.title = title;
		this.message = message;
	}

	public void SetAppleId(string id)
	{
		appleId = id;
	}

	public void SetAndroidAppUrl(string url)
	{
		androidAppUrl = url;
	}

	public void Start()
	{
		Debug.Log("rate dialog: " + title + " " + message + " (" + androidAppUrl + ")");
	}
}
