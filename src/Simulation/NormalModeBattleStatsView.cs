/*
 * Shows battle stats on the HUD: health fills for two team bases and for each fusion tower
 * hexagon, upgrade pips, and protonivity and reduce-time labels. Once the injected
 * BattleStatsPresenter is in place, the view sets up its tweener tables and registers with it. The
 * presenter must call RegisterBase or RegisterTower for an index before the matching health
 * update, since the slots start empty. Health changes go through SliderTweener, which plays one
 * fill tween at a time and saves changes that arrive meanwhile.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
	public class NormalModeBattleStatsView : MonoBehaviour, IInjectionListener
	{
		public UISprite friendSliderForeground;
		public UISprite friendSliderBackground;
		public UISprite enemySliderForeground;
		public UISprite enemySliderBackground;
		public UISprite[] TowerHexagons;
        public UISprite[] TeamUpgrades;
        public UISprite[] EnemyUpgrades;
		public UILabel protonivityTeamLabel;
		public UILabel protonivityEnemyLabel;
		public UILabel reduceTimeTeamLabel;
		public UILabel reduceTimeEnemyLabel;
		public GameObject fusionTowersPanel;
		public GameObject timer;
		public Color friendColour;
		public Color enemyColour;
		public Color upgradesInactiveColour;
		public float TimerAlternativeYPosition = -58f;

		/// <summary>
		/// There are two base slots and one tower slot per hexagon; each entry stays null until
		/// registered.
		/// </summary>
		void IInjectionListener.OnDependenciesInjected()
		{
			tweeners.Add(TargetType.TeamBase, new SliderTweener[2]);
			tweeners.Add(TargetType.FusionTower, new SliderTweener[TowerHexagons.Length]);

			presenter.RegisterView(this);
		}

		[Inject]
		internal BattleStatsPresenter presenter { private get; set; }

		private Dictionary<TargetType, SliderTweener[]> tweeners = new Dictionary<TargetType, SliderTweener[]>(new TargetTypeComparer());

		/// <summary>
		/// newValue is added to the sprite's current fill (see StartTween), so it acts as a change,
		/// not a target. An index that was never registered throws.
		/// </summary>
		internal void UpdateTowerHealth(int index, float newValue)
		{
			tweeners[TargetType.FusionTower][index].QueueFill(newValue);
		}

		internal void UpdateBaseHealth(int index, float newValue)
		{
			tweeners[TargetType.TeamBase][index].QueueFill(newValue);
		}

		/// <summary>
		/// Team0 uses the friend sliders and Team1 the enemy sliders; any other side leaves the
		/// slot empty.
		/// </summary>
		internal void RegisterBase(TeamSide kind, int index)
		{
			if (kind == TeamSide.Team0)
			{
				var healthTweener = new SliderTweener(friendSliderForeground, friendSliderBackground);

				tweeners[TargetType.TeamBase][index] = healthTweener;
			}
			else if (kind == TeamSide.Team1)
			{
				var healthTweener = new SliderTweener(enemySliderForeground, enemySliderBackground);

				tweeners[TargetType.TeamBase][index] = healthTweener;
			}
		}

		internal void RegisterTower(TeamSide teamKind, int index)
		{
			if(teamKind == TeamSide.Team0)
			{
				TowerHexagons[index].color = friendColour;
			}
			else if(teamKind == TeamSide.Team1)
			{
				TowerHexagons[index].color = enemyColour;
			}

			// The first registration builds a tweener with no background. A later one for the same
			// index queues a fill change of +1.
			if (tweeners[TargetType.FusionTower][index] == null)
			{
				var healthTweener = new SliderTweener(TowerHexagons[index], null);
				tweeners[TargetType.FusionTower][index] = healthTweener;
			}
			else
			{
				tweeners[TargetType.FusionTower][index].QueueFill(1);
			}
			UpdateTowersUpgradeSperites();
		}

		private void UpdateTowersUpgradeSperites()
		{
			for (int i = 0; i < TowerHexagons.Length; i++)
			{
			}
		}

		/// <summary>
		/// Tweens are killed before the view goes away; the presenter is only told if it was
		/// injected.
		/// </summary>
		void OnDestroy()
		{
			KillTweens(TargetType.TeamBase);
			KillTweens(TargetType.FusionTower);

			if(presenter != null)
				presenter.UnregisterView();
		}

		void KillTweens(TargetType targetType)
		{
			foreach (var value in tweeners[targetType])
			{
				if(value != null)
					value.KillTween();
			}
		}

		/// <summary>
		/// Pips with an index below the level are coloured. A level of 2 colours pips 0 and 1 and
		/// greys out the rest.
		/// </summary>
		internal void UpdateTowersUpgradeColor(int teamUpgradeLevel, int enemyUpgradeLevel)
		{
            for (int i = 0; i < TeamUpgrades.Length; i++)
            {
                var upgrade = TeamUpgrades[i];
                upgrade.color = i < teamUpgradeLevel ? friendColour : upgradesInactiveColour;
            }

            for (int i = 0; i < EnemyUpgrades.Length; i++)
            {
                var upgrade = EnemyUpgrades[i];
                upgrade.color = i < enemyUpgradeLevel ? enemyColour : upgradesInactiveColour;
            }
		}

		internal void UpdateProtonivityLabel(string teamPercent, string enemyPercent)
		{
			protonivityTeamLabel.text = teamPercent + "%";
			protonivityEnemyLabel.text = enemyPercent + "%";
		}

		/// <summary>
		/// Shows the tower panel and moves the timer down to TimerAlternativeYPosition on y.
		/// </summary>
		internal void EnableFusionTowerPanel()
		{
			fusionTowersPanel.SetActive(true);
			var timerPosition = timer.transform.localPosition;
			timerPosition.y = TimerAlternativeYPosition;
			timer.transform.localPosition = timerPosition;
		}

		internal void UpdateReduceTimeLabel(string value,string enemyValue)
		{
			reduceTimeTeamLabel.text = value + "s";
            reduceTimeEnemyLabel.text = enemyValue + "s";
		}

		//use to simplify, decouple & encapsulate the view animations and code
		private sealed class SliderTweener
		{
			private Sequence tween;
			private UISprite fill,sliderBackground;

			/// <summary>
			/// While a tween runs, new changes are summed in tweenValueAccumulator and replayed as
			/// one tween when it completes. For example, -0.1 and -0.05 arriving mid-tween become a
			/// single -0.15 tween.
			/// </summary>
			bool isTweening = false;

			float tweenValueAccumulator = 0;

			public SliderTweener(UISprite imageFill, UISprite sliderBackground)
			{
				this.fill = imageFill;
				this.sliderBackground = sliderBackground;
			}

			public void QueueFill(float update)
			{
				if (isTweening)
				{
					tweenValueAccumulator += update;

					return;
				}

				UpdateUpdate(update);
			}

			private void UpdateUpdate(float update)
			{
				isTweening = true;
				tweenValueAccumulator = 0;

				StartTween(update);
			}

			void StartTween(float update)
			{
				// The target is the current fill plus the change. The background tween is
				// appended, so it starts after the 0.2 s foreground tween.
				var startValue = fill.fillAmount + update;

				tween = new Sequence(new SequenceParms()
					.OnComplete(delegate() {
						isTweening = false;
						ExecutePostTween();
						})
				);

				tween.Append(HOTween.To(fill, 0.2f, new TweenParms().Prop("fillAmount", startValue).Ease(EaseType.EaseOutSine)));

				if(sliderBackground != null)
					tween.Append(HOTween.To(sliderBackground, 0.2f, new TweenParms().Prop("fillAmount", startValue).Ease(EaseType.EaseInSine)));

				tween.Play();
			}

			private void ExecutePostTween()
			{
				// Changes that cancel out, such as +0.1 then -0.1, sum to zero and start no tween.
				if (tweenValueAccumulator != 0)
				{
					UpdateUpdate(tweenValueAccumulator);
				}
			}

			/// <summary>
			/// Killing a tween leaves isTweening as it was.
			/// </summary>
			internal void KillTween()
			{
				if (tween != null)
				{
					tween.Kill();
				}
			}
		}
	}
}
