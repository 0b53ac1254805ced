/*
 * Keeps at most one IMachineUpdater per machine id. As a Unity component, it ticks every
 * registered updater each frame and each physics step. Set replaces any existing updater for the
 * same id.
 */
using System.Collections.Generic;
using UnityEngine;

sealed class MachineUpdaterRegistry : MonoBehaviour {
    Dictionary<int, IMachineUpdater> updaters = new Dictionary<int, IMachineUpdater>();

    public bool Contains(int machineId) {
        return this.updaters.ContainsKey(machineId);
    }
    public void Set(int machineId, IMachineUpdater updater) {
        if (!this.updaters.ContainsKey(machineId)) {
            this.updaters.Add(machineId, updater);
        }
        else {
            this.updaters[machineId] = updater;
        }
    }
    public void Remove(int machineId) {
        if (this.updaters.ContainsKey(machineId)) {
            this.updaters.Remove(machineId);
        }
    }
    public IMachineUpdater Get(int machineId) {
        if (this.updaters.ContainsKey(machineId)) {
            return this.updaters[machineId];
        }
        // An unknown id gives null rather than throwing.
        return null;
    }

    /// <summary>
    /// Updaters must not add or remove entries from Tick, because changing the dictionary during
    /// this foreach throws InvalidOperationException.
    /// </summary>
    void Update() {
        foreach (var entry in this.updaters) {
            entry.Value.Tick(Time.deltaTime);
        }
    }
    /// <summary>
    /// Inside FixedUpdate, Unity's Time.deltaTime returns the fixed timestep.
    /// </summary>
    void FixedUpdate() {
        foreach (var entry in this.updaters) {
            entry.Value.FixedTick(Time.deltaTime);
        }
    }
}
