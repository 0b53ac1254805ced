using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
    /// <summary>
    /// The garage screen: each time it is shown it loads the slots, its slot actions go to the slot
    /// controller, and its new-slot button shows the price of another slot on each of its labels.
    /// </summary>
    internal sealed class GarageView : MonoBehaviour
    {
        public GarageSlotController garageSlotEdit;

        public NewGarageButton newGarageButton;

        public uint newGaragePrice;

        [Inject]
        internal GarageModel Model { private get; set; }

        void OnEnable()
        {
            Model.dwb();
        }

        void Start()
        {
            foreach (UILabel label in newGarageButton.newGaragePriceLabel)
            {
                label.text = newGaragePrice.ToString();
            }
        }
    }
}
