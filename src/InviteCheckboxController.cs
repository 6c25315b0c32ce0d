/*
 * Toggles a row sprite between ListItemWideSelected and ListItemWide, the names InviteFriends
 * checks.
 */
using UnityEngine;

public class InviteCheckboxController : MonoBehaviour
{
	public UISlicedSprite sprite;
	
	void OnActivate(bool isActive)
	{
		if (isActive)
		{
			sprite.spriteName = "ListItemWideSelected";
		}
		else
		{
			sprite.spriteName = "ListItemWide";
		}
	}
}
