using Svelto.DataStructures;

#region Helpers
    /// <summary>
    /// Lists the rotor and flier classes, plus the megabot flier, that count as airborne; any class
    /// not listed, including hovers and drones, is treated as grounded.
    /// </summary>
    internal sealed class AirborneRobotFilter
    {
        public AirborneRobotFilter()
        {
        }

        public static bool IsAirborneRobot(RobotClass a)
        {
            var robotClass = a;
            bool result;
            switch(robotClass)
            {
            case RobotClass.ScoutRotor:
            case RobotClass.SMGRotor:
            case RobotClass.PlasmaRotor:
            case RobotClass.RailRotor:
            case RobotClass.NanoRotor:
            case RobotClass.TeslaRotor:
            // The megabot flier is airborne here even though RobotClassGroups places it in no
            // group.
            case RobotClass.MegabotFlier:
            case RobotClass.AeroflakFlier:
            case RobotClass.AeroflakRotor:
            case RobotClass.PlasmaBomber:
            case RobotClass.RailFlier:
            case RobotClass.Interceptor:
            case RobotClass.NanoFlier:
            case RobotClass.TeslaFlier:
            case RobotClass.ScoutFlier:
                result = true;
                break;
            default:
                result = false;
                break;
            }
            return result;
        }
    }
#endregion Helpers
