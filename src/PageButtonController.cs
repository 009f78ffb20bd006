/*
 * Static helpers that pick the normal or the validate version of a label, sprite or object pair,
 * all from the one decision in IsValidate.
 */
using UnityEngine;

public class PageButtonController {

	public static string BUY_IMAGE_NAME = "xr_wenzi_goumai";
	public static string UNLOCK_IMAGE_NAME = "xr_wenzi_unlock";
	public static string COLLECTIOIN_IMAGE_NAME = "xr_wenzi_collection";

	public static bool IsValidate(bool isGiftUI)
	{
		// Operators mode or isForMi forces the validate version. For gift UIs, IsUseNewUISystem
		// forces it too; otherwise UseValidateUI decides.
		if(AldeniaManager.instance.aldeniaSDK.isOperators() || PetManager.SharedPetManager().isForMi) return true;
		else if(isGiftUI) 
		{
			if(PaymentManager.instance.paymentSdk.IsUseNewUISystem) return true;
			else return AldeniaManager.instance.aldeniaSDK.UseValidateUI();
		}
		else return AldeniaManager.instance.aldeniaSDK.UseValidateUI();
	}

	public static void SetLabelText(UILabel label, string normal, string validate, bool isGiftUI)
	{
		if(IsValidate(isGiftUI))
		{
			label.text = validate;
		}
		else
		{
			label.text = normal;
		}
	}

	public static void SetSpriteImage(UISprite sprite, string normalSprite, string valudateSprite, bool isGiftUI)
	{
		if(IsValidate(isGiftUI))
		{
			sprite.spriteName = valudateSprite;
		}
		else
		{
			sprite.spriteName = normalSprite;
		}
	}

	public static void SwitchObj(GameObject normalObj, GameObject valudateObj, bool isGiftUI)
	{
		// Exactly one of the two objects ends up active.
		if(IsValidate(isGiftUI))
		{
			normalObj.gameObject.SetActive(false);
			valudateObj.gameObject.SetActive(true);
		}
		else
		{
			normalObj.gameObject.SetActive(true);
			valudateObj.gameObject.SetActive(false);
		}
	}
}
