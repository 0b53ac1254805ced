using UnityEngine;

/// <summary>
/// The league screen's panel. Its children, in order: the league label, the stars label and the
/// notice shown to a player who has not played a league game yet.
/// </summary>
internal sealed class LeagueScreen : PanelView
{
    public void SetLeague(uint league)
    {
        transform.GetChild(0).GetComponent<UILabel>().text = league.ToString();
    }

    public void SetStars(uint stars)
    {
        transform.GetChild(1).GetComponent<UILabel>().text = stars.ToString();
    }

    public void SetHasPlayed(bool hasPlayed)
    {
        transform.GetChild(2).gameObject.SetActive(!hasPlayed);
    }
}
