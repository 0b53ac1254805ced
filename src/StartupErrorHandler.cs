using System;
using UnityEngine;
using Svelto.Context;

/// <summary>
/// Listens for startup errors, both pushed through the session and reported in the startup message,
/// and shows a dialog that restarts the game.
/// </summary>
internal sealed class StartupErrorHandler : IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		session.Close();
		session = null;
	}

	/// <summary>
	/// The session is created here and closed on destruction. Destruction before initialization
	/// would find it null.
	/// </summary>
	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		session = SessionFactory.Create();

		(session as IEventSubscriber).AddListener<ErrorMessageEvent, string>(OnErrorReceived);

		RequestFactory.Create<IStartupMessageRequest>().SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<StartupMessage>((StartupMessage message) =>
		{
			if (message.HasError())
			{
				OnErrorReceived(message.GetError());
			}
		}, ErrorWindow.ShowStandardErrorWindow)).Execute();
	}

	[Svelto.IoC.Inject]
	public Svelto.Factories.IGameObjectFactory GameObjectFactory
	{
		private get
		{
			return gameObjectFactory;
		}

		set
		{
			gameObjectFactory = value;
		}
	}

	[Svelto.IoC.Inject]
	public IScreenRouter LoadingScreen
	{
		private get
		{
			return loadingScreen;
		}

		set
		{
			loadingScreen = value;
		}
	}

	[Svelto.IoC.Inject]
	public ISessionFactory SessionFactory
	{
		private get
		{
			return sessionFactory;
		}

		set
		{
			sessionFactory = value;
		}
	}

	[Svelto.IoC.Inject]
	public Svelto.ServiceLayer.IServiceRequestFactory RequestFactory
	{
		private get
		{
			return requestFactory;
		}

		set
		{
			requestFactory = value;
		}
	}

	/// <summary>
	/// Static, so it is shared by all instances and set only after the first error.
	/// </summary>
	private static void SetReady(bool value)
	{
		isReady = value;
	}

	public static bool IsReady()
	{
		return isReady;
	}

	/// <summary>
	/// Each error opens another dialog, and nothing here prevents duplicates.
	/// </summary>
	private void OnErrorReceived(string message)
	{
		SetReady(true);
		ShowErrorDialog(message);
	}

	private void ShowErrorDialog(string message)
	{
		Utility.Console.Log(StringDecoder.GetString(-1602774502));

		string title = StringTableBase<StringTable>.Instance.GetString(StringDecoder.GetString(-1602774467));
		string body = message;
		string buttonText = StringTableBase<StringTable>.Instance.GetString(StringDecoder.GetString(-1602811865));
		GenericErrorData errorData = new GenericErrorData(title, body, buttonText, OnErrorConfirmed);
		GameObject dialogObject = GameObjectFactory.Build(StringDecoder.GetString(-1602796963));
		GenericErrorDialogue dialogue = dialogObject.GetComponent<GenericErrorDialogue>();
		dialogue.Open(errorData);
		// The loading screen is turned back on behind the dialog.
		LoadingScreen.SetVisible(true);
	}

	/// <summary>
	/// Confirming the dialog restarts the game instead of resuming it.
	/// </summary>
	private static void OnErrorConfirmed()
	{
		Utility.Console.Log(StringDecoder.GetString(-1602774446));
		GameRestarter.Restart();
	}

	private static bool isReady;
	private ISession session;
	private Svelto.Factories.IGameObjectFactory gameObjectFactory;
	private IScreenRouter loadingScreen;
	private ISessionFactory sessionFactory;
	private Svelto.ServiceLayer.IServiceRequestFactory requestFactory;
}
