/*
 * Holds MovingAverage objects per machine id: one for the machine and one per weapon slot key.
 * RegisterSlots builds a fresh average of sampleCount samples for each key in weapons. Registering
 * an id twice throws from Dictionary.Add, and the Get methods throw KeyNotFoundException for
 * unknown ids. Unregistering an unknown id does nothing.
 */
using System.Collections.Generic;

sealed class SlotRegistry {
    Dictionary<int, MovingAverage> machines = new Dictionary<int, MovingAverage>();
    Dictionary<int, Dictionary<uint, MovingAverage>> slots = new Dictionary<int, Dictionary<uint, MovingAverage>>();
    public SlotRegistry() { }

    public void RegisterMachine(int machineId, MovingAverage average) {
        this.machines.Add(machineId, average);
    }
    public void UnregisterMachine(int machineId) {
        this.machines.Remove(machineId);
    }
    public MovingAverage GetMachine(int machineId) {
        return this.machines[machineId];
    }

    public void RegisterSlots(int machineId, Dictionary<uint, WeaponBase> weapons, int sampleCount) {
        var averages = new Dictionary<uint, MovingAverage>();
        // Only the weapons' keys are used; the WeaponBase values are not read.
        foreach (var weapon in weapons) {
            averages.Add(weapon.Key, new MovingAverage(sampleCount));
        }
        this.slots.Add(machineId, averages);
    }
    public void UnregisterSlots(int machineId) {
        this.slots.Remove(machineId);
    }

    public Dictionary<uint, MovingAverage> GetSlots(int machineId) {
        return this.slots[machineId];
    }
}
