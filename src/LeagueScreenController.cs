/*
 * Controls the modal league screen, which shows the player's league, stars and whether they have
 * played. Once the framework is initialized, it subscribes to league and star change notifications
 * and then requests league data. The answer fills any value that no notification has set yet,
 * pushes all three values to the screen and marks the controller ready. SetScreen must run before
 * any notification or answer arrives, because each handler writes straight to the screen.
 */
using Mothership;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.ServiceLayer;

sealed class LeagueScreenController:ScreenController,IWaitForFrameworkInitialization,IComponent
{
  uint league;
  uint stars;
  bool hasPlayed;
  /// <summary>
  /// These two flags are set when a notification arrives before the data answer, so that the answer
  /// does not overwrite the newer value.
  /// </summary>
  bool leagueChangedBeforeLoad;
  bool starsChangedBeforeLoad;
  LeagueScreen screen;
  bool ready;

  [Inject]
  public IScreenRouter ScreenRouter
  {
    private get { return screenRouter; }
    set { screenRouter=value; }
  }
  [Inject]
  public IServiceRequestFactory RequestFactory
  {
    private get { return requestFactory; }
    set { requestFactory=value; }
  }
  IServiceRequestFactory requestFactory;
  IScreenRouter screenRouter;
  [Inject]
  internal ILeagueChangeNotifier LeagueNotifier
  {
    private get { return leagueNotifier; }
    set { leagueNotifier=value; }
  }
  ILeagueChangeNotifier leagueNotifier;
  void IWaitForFrameworkInitialization.OnFrameworkInitialized()
  {
    LeagueNotifier.RegisterOnPlayerLeagueChanged(OnLeagueChanged);
    LeagueNotifier.RegisterOnPlayerStarsChanged(OnStarsChanged);
    GetData();
  }
  public GuiScreens GetGuiScreen()
  {
    return GuiScreens.LeagueScreen;
  }
  public TopBarStyle GetTopBarStyle()
  {
    return TopBarStyle.FullScreenInterface;
  }
  public ShortCutMode GetShortCutMode()
  {
    return ShortCutMode.OnlyGUINoSwitching;
  }
  public bool IsModal()
  {
    return true;
  }
  public bool HidesHud()
  {
    return false;
  }
  public void SetFocused(bool focused)
  {
  }
  public bool IsReady()
  {
    return ready;
  }
  public void OnLeagueChanged(uint value)
  {
    // A notification that arrives while loading still updates the screen right away; the flag only
    // guards against the later answer.
    if (!ready)
    {
      leagueChangedBeforeLoad=true;
    }
    league=value;
    screen.SetLeague(league);
  }
  public void OnStarsChanged(uint value)
  {
    if (!ready)
    {
      starsChangedBeforeLoad=true;
    }
    stars=value;
    screen.SetStars(stars);
  }
  void GetData()
  {
    // ready stays false until OnDataLoaded runs, and a failed request leaves it false, which
    // IsReady then reports.
    ready=false;
    LeagueDataRequest serviceRequest=RequestFactory.Create<LeagueDataRequest>();
    serviceRequest.SetAnswer(new ServiceAnswer<LeagueData>(OnDataLoaded,OnDataFailed));
    serviceRequest.Execute();
  }
  void OnDataLoaded(LeagueData answer)
  {
    if (!leagueChangedBeforeLoad)
    {
      league=answer.vne();
    }
    if (!starsChangedBeforeLoad)
    {
      stars=answer.vnf();
    }
    // hasPlayed always comes from the answer, because no notification changes it.
    hasPlayed=answer.vng();
    screen.SetLeague(league);
    screen.SetStars(stars);
    screen.SetHasPlayed(hasPlayed);
    ready=true;
  }
  void OnDataFailed(ServiceBehaviour behaviour)
  {
    // On failure nothing is retried, and the screen keeps whatever values it already had.
    ready=false;
  }
  public void SetScreen(LeagueScreen leagueScreen)
  {
    screen=leagueScreen;
  }
  public bool IsOpen()
  {
    return screen.IsActive();
  }
  public ActivationResult Show()
  {
    screen.Show();
    return default(ActivationResult);
  }
  public bool Close()
  {
    screen.Hide();
    return true;
  }
}
