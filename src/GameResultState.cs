/// <summary>
/// Records whether a game result has been set and which Simulation.GameStateResult it was.
/// </summary>
internal sealed class GameResultState {
    private bool resultSet;
    private Simulation.GameStateResult result;
    public GameResultState() {
    }
    public bool IsResultSet() {
        return resultSet;
    }
    /// <summary>
    /// Before any result is set this compares the enum's default value, so it returns true unless
    /// that default is Quit.
    /// </summary>
    public bool CanContinue() {
        return result != Simulation.GameStateResult.Quit;
    }
    public string GetResultName() {
        return result.ToString();
    }
    /// <summary>
    /// Only changes the flag; the stored result keeps its last value.
    /// </summary>
    public void SetResult(bool value) {
        resultSet = value;
    }
    public void SetResult(Simulation.GameStateResult value) {
        resultSet = true;
        result = value;
    }
}
