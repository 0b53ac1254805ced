using System.Collections.Generic;

/// <summary>
/// Groups classes by movement type, each list holding the same weapon kinds. Megabots are in no
/// group, and the lists are public and can be changed.
/// </summary>
internal sealed class RobotClassGroups
{
    public static List<List<RobotClass>> Groups;
    
#region ConstructorsPublic
    /// <summary>
    /// Every local listN is the same outer list, so the groups are added in order: flier, hover,
    /// walker, tank, rotor, cruiser, drone.
    /// </summary>
    static RobotClassGroups()
    {
        var list = new List<List<RobotClass>>();
        var list2 = list;
        var list3 = new List<RobotClass>();
        list3.Add(RobotClass.PlasmaBomber);
        list3.Add(RobotClass.RailFlier);
        list3.Add(RobotClass.Interceptor);
        list3.Add(RobotClass.NanoFlier);
        list3.Add(RobotClass.TeslaFlier);
        list3.Add(RobotClass.ScoutFlier);
        list3.Add(RobotClass.AeroflakFlier);
        list3.Add(RobotClass.RocketLauncherFlier);
        list2.Add(list3);
        var list4 = list;
        list3 = new List<RobotClass>();
        list3.Add(RobotClass.PlasmaHover);
        list3.Add(RobotClass.RailHover);
        list3.Add(RobotClass.SMGHover);
        list3.Add(RobotClass.NanoHover);
        list3.Add(RobotClass.TeslaHover);
        list3.Add(RobotClass.ScoutHover);
        list3.Add(RobotClass.AeroflakHover);
        list3.Add(RobotClass.RocketLauncherHover);
        list4.Add(list3);
        var list5 = list;
        list3 = new List<RobotClass>();
        list3.Add(RobotClass.PlasmaWalker);
        list3.Add(RobotClass.RailWalker);
        list3.Add(RobotClass.SMGWalker);
        list3.Add(RobotClass.NanoWalker);
        list3.Add(RobotClass.TeslaWalker);
        list3.Add(RobotClass.ScoutWalker);
        list3.Add(RobotClass.AeroflakWalker);
        list3.Add(RobotClass.RocketLauncherWalker);
        list5.Add(list3);
        var list6 = list;
        list3 = new List<RobotClass>();
        list3.Add(RobotClass.PlasmaTank);
        list3.Add(RobotClass.RailTank);
        list3.Add(RobotClass.SMGTank);
        list3.Add(RobotClass.NanoTank);
        list3.Add(RobotClass.TeslaTank);
        list3.Add(RobotClass.ScoutTank);
        list3.Add(RobotClass.AeroflakTank);
        list3.Add(RobotClass.RocketLauncherTank);
        list6.Add(list3);
        var list7 = list;
        list3 = new List<RobotClass>();
        list3.Add(RobotClass.PlasmaRotor);
        list3.Add(RobotClass.RailRotor);
        list3.Add(RobotClass.SMGRotor);
        list3.Add(RobotClass.NanoRotor);
        list3.Add(RobotClass.TeslaRotor);
        list3.Add(RobotClass.ScoutRotor);
        list3.Add(RobotClass.AeroflakRotor);
        list3.Add(RobotClass.RocketLauncherRotor);
        list7.Add(list3);
        var list8 = list;
        list3 = new List<RobotClass>();
        list3.Add(RobotClass.PlasmaCruiser);
        list3.Add(RobotClass.RailCruiser);
        list3.Add(RobotClass.SMGCruiser);
        list3.Add(RobotClass.NanoCruiser);
        list3.Add(RobotClass.TeslaCruiser);
        list3.Add(RobotClass.ScoutCruiser);
        list3.Add(RobotClass.AeroflakCruiser);
        list3.Add(RobotClass.RocketLauncherCruiser);
        list8.Add(list3);
        var list9 = list;
        list3 = new List<RobotClass>();
        list3.Add(RobotClass.PlasmaDrone);
        list3.Add(RobotClass.RailDrone);
        list3.Add(RobotClass.SMGDrone);
        list3.Add(RobotClass.NanoDrone);
        list3.Add(RobotClass.TeslaDrone);
        list3.Add(RobotClass.ScoutDrone);
        list3.Add(RobotClass.AeroflakDrone);
        list3.Add(RobotClass.RocketLauncherDrone);
        list9.Add(list3);
        Groups = list;
    }
#endregion ConstructorsPublic
    
#region MethodsPublic
    public static bool IsMegabot(RobotClass roboC)
    {
        return roboC == RobotClass.MegabotFlier || RobotClass.MegabotGround == roboC;
    }
#endregion MethodsPublic
}
