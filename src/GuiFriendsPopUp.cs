/*
 * Declares a screen type that adds nothing of its own to GuiBase.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class GuiFriendsPopUp : GuiBase {
	
}
