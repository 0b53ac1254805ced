/*
 * On Start, hands this component, with its level-up effect prefab and audio event name, to the
 * injected OverclockerGraphicalEffects, unless injection left it null.
 */
using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
	public class OverclockLevelUpEffectData : MonoBehaviour
	{
		public GameObject overclockEffectPrefab;
		public string audioEffectName;

		[Inject]
		internal OverclockerGraphicalEffects overclockerGraphicsEffects {private get; set;}

		void Start()
		{
			if (overclockerGraphicsEffects != null)
			{
				this.overclockerGraphicsEffects.RegisterLevelUpEffectData(this);
			}
		}
	}
}
