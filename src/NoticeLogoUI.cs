/*
 * Shows a modal notice with either plain text or an item icon plus text, and reports the player's
 * choice through a bool callback. The static Show methods open the panel through UIManager and
 * then fill the instance that Awake registered. The answered flag makes the confirm and cancel
 * buttons report once each, with true or false, before hiding the panel.
 */
using UnityEngine;

public class NoticeLogoUI : MonoBehaviour {
	const string Name = "NoticeLogoUI";
	
	static NoticeLogoUI instance;
	
	public UILabel LabelTextOnly;
	public GameObject AreaTextLogo;
	public GameObject SpriteTxtOK;
	public GameObject SpriteTxtBuy;
	
	public UISprite spLogo;
	public UILabel labMessage;
	
	/// <summary>
	/// Replaced on each show. Only the last caller's callback is invoked.
	/// </summary>
	private CallBack_Void_B callback;
	private int itemId;
	private bool answered = false; //是否点击确定
	public static void Show(string message,int itemId, CallBack_Void_B callback,int depth = 0,bool bTxtOK = true)
	{
		UIManager.instance.ShowPanel(Name, depth);		
		instance.ShowPage(message,itemId,callback,bTxtOK);
	}
	
	public static void showTextOnly(string message, CallBack_Void_B callback,int depth = 0, bool bTxtOK = true)
	{
		UIManager.instance.ShowPanel(Name, depth);		
		instance.ShowPage(message,-1,callback,bTxtOK);
	}
	
	private void ShowPage(string message,int itemId, CallBack_Void_B callback,bool bShowOK = true)
	{
		this.callback = callback;
		this.itemId = itemId;
		answered = false;
		
		// bTxtOK chooses the button caption: OK when true, Buy when false.
		SpriteTxtBuy.gameObject.SetActive(!bShowOK);
		SpriteTxtOK.gameObject.SetActive(bShowOK);
		
		// -1 marks text-only mode, which showTextOnly always passes. Any other id must resolve
		// through ItemManager for the icon.
		if(itemId == -1)
		{
			LabelTextOnly.text = message;
			LabelTextOnly.gameObject.SetActive(true);
			AreaTextLogo.gameObject.SetActive(false);
		}
		else
		{
			LabelTextOnly.gameObject.SetActive(false);
			AreaTextLogo.gameObject.SetActive(true);
			labMessage.text = message;
			Item item = ItemManager.instance.GetItem(itemId);
			spLogo.spriteName = item.spriteName;
			spLogo.MakePixelPerfect();
			// Scales the icon to 157 units high. After MakePixelPerfect, a sprite 314 pixels high
			// gets scale 0.5.
			spLogo.transform.localScale = Vector3.one * (157f / spLogo.height);
		}
	}
	
	void Awake()
	{
		instance = this;
	}
	
	/// <summary>
	/// answered is set before OnClose so the callback fires exactly once, with true.
	/// </summary>
	public void OnConfirm()
	{
		answered = true;
        if (callback != null)
        {
            callback(true);
        }
        OnClose();
	}
	
	public void Close()
	{
		// Cancel path: reports false here, so OnClose does not report again.
		answered = true;
        if (callback != null)
        {
            callback(false);
        }
        OnClose();
	}
	
	public void OnClose()
	{
		// Reached without a button press, closing counts as declining.
		if (!answered)
        {
            if (callback != null)
            {
                callback(false);
            }
        }		
		UIManager.instance.HidePanel(Name,false);
	}
}
