using System;
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;
using NetworkEvent = NetworkEvents.NetworkEvent;

/// <summary>
/// A battle for the weapon tests: Main connected to the game server as the local player (Me),
/// machines spawned in it, the events the server pushes and the ones the client sent.
/// </summary>
internal static class BattleContext
{
    public const int Me = 1, Bot = 2;
    const int FireAction = 90;

    // A row of three chassis cubes (eight bytes a cube: type id, cell x, y, z, rotation) across
    // the line of fire.
    public static readonly byte[] Row = { 1, 0, 0, 0, 0, 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0, 2, 0, 0, 0 };

    // Main connected to the game server, with the colour palette answered and this client's
    // player named.
    public static Main Start()
    {
        GameServer.Reset();
        ImpactContext.xpx().Clear();
        PlayerIOClient.PlayerIOServer.Reset();
        PlayerIOClient.PlayerIOServer.Answer("GetColorPalette", PlayerIOClient.Message.Create("GetColorPalette", 1u, 1f, 0f, 0f, 0f));
        Main main = MainContext.Start();
        main.Get<INetworkConnectionClient>().Connect("localhost", 25000);
        main.Get<GameplayRules>().SetLocalPlayerId(Me);
        return main;
    }

    // As Start, with the fire button an input action, released.
    public static Main Battle()
    {
        Main main = Start();
        if (ReInput.mapping.GetAction(WeaponManager.Fire1Action) == null)
            ReInput.mapping.AddAction(new InputAction(FireAction, WeaponManager.Fire1Action, 0));
        Fire(false);
        return main;
    }

    public static void Fire(bool pressed)
    {
        ReInput.players.GetPlayer(0).SetAxis(FireAction, pressed ? 1f : 0f);
    }

    // The local player's machine, spawned at the point facing +z (or as turned) and started in
    // the battle on team 0.
    public static MachineContext SpawnMine(Main main, byte[] model, Vector3 position, float turn = 0f)
    {
        MachineContext machine = new MachineContext { Model = new MachineModel(model), Info = new MachineInfo() };
        machine.Model.SetColorData(new byte[model.Length / 8]);
        CubeAssembly assembly;
        CompoundBody body;
        main.Get<MachineSpawner>().SpawnPlayerMachine(ref machine, position, Quaternion.AngleAxis(turn, Vector3.up), true, out assembly, out body);
        machine.Weapons = assembly.Weapons;
        machine.Bodies = new List<CompoundBody> { body };
        machine.CompoundCollider = body.CompoundCollider;
        ImpactContext.Add(new MachineRecord("me", WeaponCategory.None, Me, RobotClass.PlasmaTank), "me");
        main.Get<CommandBuilder>().Build<MachineStartCommand>().Setup(Me, 0, "me", machine).Execute();
        return machine;
    }

    // An AI's machine (a row unless another model is given) on the path, facing back along the
    // line of fire (from the point to the one it faces), standing at the point.
    public static MachineContext SpawnBot(Main main, Vector3 position, int id = Bot, Vector3 faces = default(Vector3), byte[] model = null)
    {
        PathNode next = new GameObject("next").AddComponent<PathNode>();
        next.transform.position = faces == default(Vector3) ? position + Vector3.back * 10f : faces;
        PathNode start = new GameObject("start").AddComponent<PathNode>();
        start.transform.position = position;
        start.isSpawnNode = true;
        start.NextNode = next;
        model = model ?? Row;
        main.Get<MachineSpawner2>().SpawnMachine(model, new byte[model.Length / 8], "ai", "Bot" + id, id);
        return main.Get<SpawnPointDirectory>().ozo(id);
    }

    public static void Push(NetworkEvent networkEvent, SerializablePayload payload)
    {
        GameServer.Send("ReceiveEventFromServer", (int)networkEvent, Convert.ToBase64String(payload.Serialize()));
    }

    public static List<T> Sent<T>(NetworkEvent networkEvent, Func<byte[], T> read)
    {
        return GameServer.Received.Where(c => c.Method == "ReceiveEventFromClient" && (int)c.Args[0] == (int)networkEvent)
            .Select(c => read(Convert.FromBase64String((string)c.Args[2]))).ToList();
    }

    public static int Lost(CubeEntity cube)
    {
        return cube.aazn - cube.destroyedStage;
    }
}
