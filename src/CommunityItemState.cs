using System;
using UnityEngine;

/// <summary>
/// Holds the UI state for one community item. A new state starts unselected, not loading, with no
/// view and no thumbnail; the progress field keeps its zero default.
/// </summary>
internal sealed class CommunityItemState
{
	public CommunityItemState(ServerRecord record)
	{
		SetItem(record);
		SetSelected(false);
		SetLoading(false);
		SetItemView(null);
		SetThumbnail(null);
	}

	private void SetItem(ServerRecord record)
	{
		item = record;
	}

	public ServerRecord Item()
	{
		return item;
	}

	public bool IsSelected()
	{
		return isSelected;
	}

	public void SetSelected(bool value)
	{
		isSelected = value;
	}

	public bool IsLoading()
	{
		return isLoading;
	}

	public void SetLoading(bool value)
	{
		isLoading = value;
	}

	public float Progress()
	{
		return progress;
	}

	public void SetProgress(float value)
	{
		progress = value;
	}

	public Mothership.RobotShopCommunityItemView ItemView()
	{
		return itemView;
	}

	public void SetItemView(Mothership.RobotShopCommunityItemView value)
	{
		itemView = value;
	}

	public UnityEngine.Texture2D Thumbnail()
	{
		return thumbnail;
	}

	public void SetThumbnail(UnityEngine.Texture2D value)
	{
		thumbnail = value;
	}

	private ServerRecord item;
	private bool isSelected;
	private bool isLoading;
	private float progress;
	private Mothership.RobotShopCommunityItemView itemView;
	private UnityEngine.Texture2D thumbnail;
}
