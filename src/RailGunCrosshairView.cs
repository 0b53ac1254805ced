using System.Collections.Generic;
using UnityEngine;

internal sealed class RailGunCrosshairView : CrosshairViewBase
{
	private List<cag> bigMoveableSprites = new List<cag>();

	private List<cag> littleMoveableSprites = new List<cag>();

	private List<cag> bigSecondarySprites = new List<cag>();

	private List<cag> littleSecondarySprites = new List<cag>();

	private RailGunCrosshairInfo info;

	private UISprite[] bigTransparentSprites;

	private UISprite[] littleTransparentSprites;

	private bool isBig;

	/// <summary>
	/// Collects the sprites whose alpha changes and starts in little mode. isBig begins false,
	/// which matches the inactive big parent.
	/// </summary>
	internal RailGunCrosshairView(GameObject crosshairObject, GameObject parentObject, bqu machineData, CrosshairWidget widget)
		: base(crosshairObject, parentObject, machineData, widget, widget.OffsetAtMinAccuracy)
	{
		info = widget.RailGunCrosshair;
		CollectMoveableSprites();
		List<UISprite> list = new List<UISprite>();
		for (int i = 0; i < info.bigInfo.transparencyParents.Length; i++)
		{
			list.AddRange(info.bigInfo.transparencyParents[i].GetComponentsInChildren<UISprite>(true));
		}
		bigTransparentSprites = list.ToArray();
		list = new List<UISprite>();
		for (int j = 0; j < info.littleInfo.transparencyParents.Length; j++)
		{
			list.AddRange(info.littleInfo.transparencyParents[j].GetComponentsInChildren<UISprite>(true));
		}
		littleTransparentSprites = list.ToArray();
		info.bigParent.SetActive(false);
	}

	internal void CollectMoveableSprites()
	{
		UISprite[] componentsInChildren = info.bigInfo.moveableSpritesParent.GetComponentsInChildren<UISprite>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			UISprite uISprite = componentsInChildren[i];
			bigMoveableSprites.Add(new cag(uISprite.transform, uISprite, uISprite.transform.localPosition));
		}
		UISprite[] componentsInChildren2 = info.bigInfo.secondarySpritesParent.GetComponentsInChildren<UISprite>(true);
		for (int j = 0; j < componentsInChildren2.Length; j++)
		{
			UISprite uISprite2 = componentsInChildren2[j];
			bigSecondarySprites.Add(new cag(uISprite2.transform, uISprite2, uISprite2.transform.localPosition));
		}
		componentsInChildren = info.littleInfo.moveableSpritesParent.GetComponentsInChildren<UISprite>(true);
		for (int k = 0; k < componentsInChildren.Length; k++)
		{
			UISprite uISprite3 = componentsInChildren[k];
			littleMoveableSprites.Add(new cag(uISprite3.transform, uISprite3, uISprite3.transform.localPosition));
		}
		componentsInChildren2 = info.littleInfo.secondarySpritesParent.GetComponentsInChildren<UISprite>(true);
		for (int l = 0; l < componentsInChildren2.Length; l++)
		{
			UISprite uISprite4 = componentsInChildren2[l];
			littleSecondarySprites.Add(new cag(uISprite4.transform, uISprite4, uISprite4.transform.localPosition));
			// gnh ends up as the colour of the last little secondary sprite.
			gnh = uISprite4.color;
		}
		// The moveable and secondary targets default to the little set, to match the starting
		// mode.
		gnl = littleMoveableSprites;
		gnm = littleSecondarySprites;
	}

	internal override void UpdateView()
	{
		int enabledCells = gnb.GetTargetCount();
		float charge = Mathf.Max(gnb.GetChargeFraction(), 0f);
		int chargedCells = gnb.GetAvailableShots();
		bool flag = gnb.aank();
		SetBigMode(gnb.aanl());
		UpdateAlpha(flag);
		UpdateChargeCells(enabledCells, chargedCells);
		UpdateChargeRotation(charge);
	}

	/// <summary>
	/// Reparents and toggles objects only when the mode actually changes.
	/// </summary>
	private void SetBigMode(bool big)
	{
		if (isBig != big)
		{
			ApplyBigMode(big);
			isBig = big;
		}
	}

	private void ApplyBigMode(bool a)
	{
		info.bigParent.SetActive(a);
		info.littleParent.SetActive(!a);
		if (a)
		{
			gnl = bigMoveableSprites;
			gnm = bigSecondarySprites;
		}
		else
		{
			gnl = littleMoveableSprites;
			gnm = littleSecondarySprites;
		}
	}

	private void UpdateAlpha(bool a)
	{
		// Big mode always uses the active alpha.
		bool flag = a || isBig;
		float num = ((!flag) ? info.idleAlpha : info.activeAlpha);
		UISprite[] array = ((!isBig) ? littleTransparentSprites : bigTransparentSprites);
		for (int i = 0; i < array.Length; i++)
		{
			array[i].alpha = num;
		}
	}

	private void UpdateChargeCells(int enabledCount, int chargedCount)
	{
		RailGunCrosshairInfo.CrossHairInfo crossHairInfo = ((!isBig) ? info.littleInfo : info.bigInfo);
		for (int i = 0; i < crossHairInfo.chargedCells.Length; i++)
		{
			// Cells at or past enabledCount are hidden. Charged cells take the full charged
			// colour. Charging cells take only the RGB of the charging colour and keep their own
			// alpha.
			crossHairInfo.chargedCells[i].enabled = i < enabledCount;
			if (i < chargedCount)
			{
				crossHairInfo.chargedCells[i].color = info.chargedColour;
				continue;
			}
			Color color = crossHairInfo.chargedCells[i].color;
			color.r = info.chargingColour.r;
			color.g = info.chargingColour.g;
			color.b = info.chargingColour.b;
			crossHairInfo.chargedCells[i].color = color;
		}
	}

	private void UpdateChargeRotation(float a)
	{
		RailGunCrosshairInfo.CrossHairInfo crossHairInfo = ((!isBig) ? info.littleInfo : info.bigInfo);
		Quaternion localRotation = crossHairInfo.chargeParent.transform.localRotation;
		// Charge 0 rotates the parent 90 degrees, charge 1 rotates it 0, and charge 0.5 gives 45.
		// Values outside 0 to 1 are clamped. X and Y rotation are kept.
		float z = 90f * Mathf.Clamp(1f - a, 0f, 1f);
		localRotation = Quaternion.Euler(localRotation.eulerAngles.x, localRotation.eulerAngles.y, z);
		crossHairInfo.chargeParent.transform.localRotation = localRotation;
	}

	internal override void UpdateSpread()
	{
		using (List<cag>.Enumerator enumerator = gnl.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				cag current = enumerator.Current;
				// Each sprite moves back from its rest position along its own up axis, by gnd
				// times offsetAtMinAccuracy.
				current.adkv.localPosition = current.adkx - current.adkv.up * gnd * info.offsetAtMinAccuracy;
			}
		}
	}
}
