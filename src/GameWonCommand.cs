/*
 * Handles a won game. Execute records the Won result, resets the cube counter, runs the next-level
 * command unless the current level is final for the player, and then asks the cube service to
 * remove the cube named in the injected data. The lobby command is built and run only inside the
 * removal callback. Inject must be called before Execute.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class GameWonCommand :
    IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private CubeCommandData _cubeToRemoveParams;
    #region context dependencies
    [Inject]
    public CommandBuilder Builder
    {
        private get; set;
    }

    [Inject]
    public GameplayRules SceneState
    {
        private get; set;
    }

    [Inject]
    public GameRules GameRules
    {
        private get; set;
    }

    [Inject]
    public CubeService CubeService
    {
        private get; set;
    }

    [Inject]
    internal CubeCounter CubeCounter
    {
        private get; set;
    }

    [Inject]
    public GameResultState GameState
    {
        private get; set;
    }
    #endregion

    public ICommand Inject(object param)
    {
        _cubeToRemoveParams = param as CubeCommandData;
        return this;
    }

    public void Execute()
    {
        GameState.SetResult(Simulation.GameStateResult.Won);

        CubeCounter.Reset();

        // The final-level check uses the level read from the gameplay rules at this moment.
        if (!GameRules.IsFinalLevel(TargetType.Player, SceneState.GetCurrentLevel()))
        {
            var nextLevelCommand = Builder.Build<NextLevelCommand>();
            nextLevelCommand.Execute();
        }

        // Passing OnCubeRemoved as the callback delays the lobby transition until the cube service
        // calls back.
        CubeService.RemoveCube(_cubeToRemoveParams.Id, OnCubeRemoved);
    }

    private void OnCubeRemoved()
    {
        ICommand lobbyCommand = Builder.Build<LobbyCommand>();
        lobbyCommand.Execute();
    }
}
