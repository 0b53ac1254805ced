/*
 * Maps game-mode availability states to string-table keys and toggles a set of UI buttons against
 * a "disabled" panel. States are registered through AddStateMessage, and each Refresh call then
 * decides the view by whether its state has a registered key. A registered state disables every
 * button, shows the panel and fills the label with the localized text; any other state enables the
 * buttons and hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;

internal sealed class GameModeStatusView
{
    /// <summary>
    /// Keys are availability states that block the mode, and values are string-table keys for the
    /// reason shown to the player.
    /// </summary>
    private Dictionary<GameModeAvailabilityState, string> _disabledReasonConfigurations;
    private GameObject disabledContainer;
    private UILabel disabledReasonLabel;
    private UIButton[] _availabilityButtons;

    public GameModeStatusView(UIButton[] availabilityButtons, GameObject disabledContainer, UILabel disabledReasonLabel)
    {
        this._availabilityButtons = availabilityButtons;
        this.disabledContainer = disabledContainer;
        this.disabledReasonLabel = disabledReasonLabel;
        _disabledReasonConfigurations = new Dictionary<GameModeAvailabilityState, string>();
    }

    /// <summary>
    /// Dictionary.Add throws if the same state is registered twice, so each state can carry at most
    /// one reason key.
    /// </summary>
    public void AddStateMessage(GameModeAvailabilityState availabilityState, string disabledReasonKey)
    {
        _disabledReasonConfigurations.Add(availabilityState, disabledReasonKey);
    }

    public void Refresh(GameModeAvailabilityState availabilityState)
    {
        // Membership alone decides the outcome; when the state is absent, the label keeps whatever
        // text it had before.
        bool showDisabled = _disabledReasonConfigurations.ContainsKey(availabilityState);
        SetAvailabilityButtonState(!showDisabled);
        disabledContainer.SetActive(showDisabled);

        if (showDisabled)
            disabledReasonLabel.text = StringTableBase<StringTable>.Instance.GetString(_disabledReasonConfigurations[availabilityState]);
    }

    private void SetAvailabilityButtonState(bool wantEnableButtons)
    {
        // A null button array is skipped, so the panel and label still update.
        if (_availabilityButtons == null)
            return;

        for (int i = 0; i < _availabilityButtons.Length; i++)
            setAvailabilityButtonEnabled(_availabilityButtons[i], wantEnableButtons);
    }

    /// <summary>
    /// Sets both the enabled flag and the visual state, so the button's interactivity and its look
    /// stay in step.
    /// </summary>
    private void setAvailabilityButtonEnabled(UIButton button, bool wantEnable)
    {
        button.isEnabled = wantEnable;
        button.SetState(wantEnable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
    }
}
