using Simulation;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Replays the visual effect of a shot for one weapon of a shooter.
/// </summary>
internal sealed class FireWeaponCommand : IInjectableCommand<object>, IInjectableCommand, ICommand
{
    public FireWeaponCommand()
    {
    }

    [Inject]
    public FactoryRegistry TargetingSystem
    {
        private get
        {
            return this.targetingSystem;
        }

        set
        {
            this.targetingSystem = value;
        }
    }

    [Inject]
    public GameRules PlayerRoster
    {
        private get
        {
            return this.playerRoster;
        }

        set
        {
            this.playerRoster = value;
        }
    }

    [Inject]
    public TargetLookupTable GridService
    {
        private get
        {
            return this.gridService;
        }

        set
        {
            this.gridService = value;
        }
    }

    [Inject]
    public WeaponLibrary WeaponCatalog
    {
        private get
        {
            return this.weaponCatalog;
        }

        set
        {
            this.weaponCatalog = value;
        }
    }

    [Inject]
    public SimulationCubeResolver WeaponFactory
    {
        private get
        {
            return this.weaponFactory;
        }

        set
        {
            this.weaponFactory = value;
        }
    }

    public ICommand Inject(object A_0)
    {
        this.fireData = (A_0 as FireCommandData);
        return this;
    }

    /// <summary>
    /// Returns quietly when the shooter has no slot, is not alive, or has no cube object at the
    /// weapon position.
    /// </summary>
    public void Execute()
    {
        bool flag = this.GridService.HasSlot(TargetType.Player, this.fireData.ShooterId);
        if (!flag)
        {
            return;
        }
        int num = this.GridService.GetSlot(TargetType.Player, this.fireData.ShooterId);
        bool flag2 = this.PlayerRoster.Exists(TargetType.Player, num);
        if (flag2)
        {
            GameObject gameObject = this.WeaponFactory.GetCubeObjectAt(this.fireData.WeaponPosition, this.fireData.ShooterId);
            bool flag3 = this.IsMissing(gameObject);
            if (!flag3)
            {
                BaseWeapon componentInChildren = gameObject.GetComponentInChildren<BaseWeapon>();
                // The weapon data is looked up by grid key and must be present, otherwise the
                // indexer throws.
                WeaponBase weaponData = this.WeaponCatalog.GetWeapons(this.fireData.ShooterId)[this.fireData.WeaponPosition.GridKey()];
                // Vector from the muzzle to the hit point; the laser uses its length as the shot
                // distance.
                Vector3 vector = this.fireData.HitPoint - componentInChildren.weapon.GetMuzzlePosition();
                WeaponCategory weaponCategory = weaponData.GetCategory();
                // Each category casts to its own weapon class. A mismatched component makes the
                // cast null and the call throw.
                switch (weaponCategory)
                {
                    case WeaponCategory.LaserCannon:
                        {
                            var laserCannon = componentInChildren.weapon as LaserCannonWeapon;
                            laserCannon.SpawnShot(this.fireData.HitTargetType, this.fireData.HitTarget, this.fireData.HitGround, Vector3.up, vector, vector.magnitude, false, false, null, false);
                            break;
                        }
                    case WeaponCategory.PlasmaCannon:
                        {
                            var plasmaCannon = componentInChildren.weapon as PlasmaCannonWeapon;
                            plasmaCannon.SpawnImpactEffects(this.fireData.HitPoint,
                                this.fireData.HitPoint,
                                Vector3.up,
                                false,
                                this.fireData.HitGround, null,
                                this.fireData.HitTargetType, false);
                            break;
                        }
                    case WeaponCategory.RailGun:
                        {
                            var railGun = componentInChildren.weapon as RailGunWeapon;
                            railGun.SpawnShot(false, this.fireData.HitTarget, this.fireData.HitGround, Vector3.up, vector, false, false, null, this.fireData.HitTargetType, false);
                            break;
                        }
                    case WeaponCategory.Aeroflak:
                        {
                            var aeroflak = componentInChildren.weapon as AeroflakCannonWeapon;
                            aeroflak.HandleGroundHit(this.fireData.HitPoint, this.fireData.HitTarget, this.fireData.HitGround, this.fireData.HitTargetType);
                            break;
                        }
                    // Categories not listed here play no effect.
                    default:
                        {
                            if (weaponCategory == WeaponCategory.RocketLauncher)
                            {
                                var rocketLauncher = componentInChildren.weapon as RocketLauncherController;
                                rocketLauncher.OnProjectileImpact(this.fireData.HitPoint, this.fireData.HitNormal, this.fireData.HitTargetType);
                            }
                            break;
                        }
                }
            }
        }
    }

    private bool IsMissing(GameObject A_0)
    {
        return A_0 == null;
    }

    private FireCommandData fireData;

    private FactoryRegistry targetingSystem;

    private GameRules playerRoster;

    private TargetLookupTable gridService;

    private WeaponLibrary weaponCatalog;

    private SimulationCubeResolver weaponFactory;
}
