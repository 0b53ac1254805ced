/*
 * An empty MonoBehaviour with no members, so attaching it only tags a GameObject.
 */
using UnityEngine;

namespace Simulation
{
    public class MachineCenter : MonoBehaviour
    {
    }
}
