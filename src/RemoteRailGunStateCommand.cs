using Svelto.Command;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Another player's rail gun changed its charge state: its copy here shows the charging or the
/// charged flash, or none when idle. A rail this client does not know is passed over.
/// </summary>
internal sealed class RemoteRailGunStateCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private RailGunStatePayload _payload;

    [Inject]
    internal FactoryRegistry Machines { private get; set; }

    public ICommand Inject(object payload)
    {
        _payload = payload as RailGunStatePayload;
        return this;
    }

    public void Execute()
    {
        CubeEventBus cubes = Machines.GetBus(TargetType.Player, _payload.machineId);
        GameObject cube = cubes != null ? cubes.GetGameObject(_payload.weaponPosition) : null;
        RailGun railGun = cube != null ? cube.GetComponent<RailGun>() : null;
        RailGunWeapon rail = railGun != null ? railGun.weapon as RailGunWeapon : null;
        if (rail == null)
            return;
        switch (_payload.state)
        {
            case RailGunController.ChargeState.Charging:
                rail.ShowChargingEffect();
                break;
            case RailGunController.ChargeState.Charged:
                rail.ShowChargedEffect();
                break;
            default:
                rail.ClearMuzzleFlash();
                break;
        }
    }
}
