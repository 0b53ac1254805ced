/*
 * Lazily created single instance that wraps one Rewired player for axis, button and key queries.
 * It also looks up actions by category and relays controller connect and disconnect notifications.
 * Each parameterless callback is wrapped into a Rewired event handler, and the wrapper is kept in
 * a dictionary keyed by the callback so the matching Remove method can unsubscribe that same
 * delegate later.
 */
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine;

internal sealed class PlayerInput
{
    private PlayerInput()
    {
        // playerId still holds its default 0 when it is read here, so this wraps player 0.
        this.player = global::Rewired.ReInput.players.GetPlayer(this.playerId);
    }

    public static PlayerInput GetInstance()
    {
        // Created on the first call and returned unchanged afterwards.
        if (PlayerInput.instance == null)
        {
            PlayerInput.instance = new PlayerInput();
        }
		return PlayerInput.instance;
    }

    public float GetAxis(string actionName)
    {
        return this.player.GetAxis(actionName);
    }

    public float GetAxis(int actionId)
    {
        return this.player.GetAxis(actionId);
    }

    /// <summary>
    /// GetButtonDown is true only in the frame the button goes down, GetButtonUp only in the frame
    /// it is released, and GetButton while it is held.
    /// </summary>
    public bool IsButtonDown(string actionName)
    {
        return this.player.GetButtonDown(actionName);
    }

    public bool IsButtonDown(int actionId)
    {
        return this.player.GetButtonDown(actionId);
    }

    public bool IsButtonUp(string actionName)
    {
        return this.player.GetButtonUp(actionName);
    }

    public bool IsButtonUp(int actionId)
    {
        return this.player.GetButtonUp(actionId);
    }

    public bool IsButtonHeld(string actionName)
    {
        return this.player.GetButton(actionName);
    }

    public bool IsButtonHeld(int actionId)
    {
        return this.player.GetButton(actionId);
    }

    public bool IsKeyHeld(KeyCode key)
    {
        return this.player.controllers.Keyboard.GetKey(key);
    }

    public IList<InputCategory> GetActionCategories()
    {
        return ReInput.mapping.ActionCategories;
    }

	public IEnumerable<InputAction> GetActions(int index)
    {
        return this.CollectActions(index);
    }

    private IEnumerable<InputAction> CollectActions(int index)
    {
        List<InputAction> list = new List<InputAction>();
        // Results follow the order of StringTable2.KeyNames, and a fresh list is built on each
        // call.
        for (int i = 0; i < StringTable2.KeyNames.Length; i++)
        {
            InputAction action = ReInput.mapping.GetAction(StringTable2.KeyNames[i]);
            if (action.categoryId == index)
            {
                list.Add(action);
            }
        }
        return list;
    }

    public void AddConnectedListener(Action callback)
    {
        Action act = callback;
        Action<ControllerStatusChangedEventArgs> handler = delegate(ControllerStatusChangedEventArgs args)
        {
            act();
        };
        if (callback != null)
        {
            // Adding the same callback twice replaces the stored wrapper, so one Remove then
            // unsubscribes only the latest wrapper. A null callback is subscribed but not
            // recorded, so it cannot be removed here.
            this.connectedHandlers[callback] = handler;
        }
        ReInput.ControllerConnectedEvent += handler;
    }

    public void AddDisconnectedListener(Action callback)
    {
        Action<ControllerStatusChangedEventArgs> handler = delegate (ControllerStatusChangedEventArgs args)
        {
            callback();
            return;
        };
        if (callback != null)
        {
            this.disconnectedHandlers[callback] = handler;
        }
        ReInput.ControllerDisconnectedEvent += handler;
    }

    public void RemoveConnectedListener(Action callback)
    {
        Action<ControllerStatusChangedEventArgs> handler;
        // Callbacks that are null or were never recorded are ignored rather than treated as
        // errors.
        if (callback != null && this.connectedHandlers.TryGetValue(callback, out handler))
        {
            this.connectedHandlers.Remove(callback);
            ReInput.ControllerConnectedEvent -= handler;
        }
    }

    public void RemoveDisconnectedListener(Action callback)
    {
        Action<ControllerStatusChangedEventArgs> handler;
        if (callback != null && this.disconnectedHandlers.TryGetValue(callback, out handler))
        {
            this.disconnectedHandlers.Remove(callback);
            ReInput.ControllerDisconnectedEvent -= handler;
        }
    }

    private int playerId;

    private Player player;

    private readonly Dictionary<Action, Action<ControllerStatusChangedEventArgs>> connectedHandlers = new Dictionary<Action, Action<ControllerStatusChangedEventArgs>>();

    private readonly Dictionary<Action, Action<ControllerStatusChangedEventArgs>> disconnectedHandlers = new Dictionary<Action, Action<ControllerStatusChangedEventArgs>>();

    private static PlayerInput instance;
}
