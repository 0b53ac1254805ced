using UnityEngine;

namespace Mothership
{
    /// <summary>
    /// The robot shop's view of one community item.
    /// </summary>
    internal sealed class RobotShopCommunityItemView : MonoBehaviour
    {
    }
}
