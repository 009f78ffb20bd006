/*
 * Shows a skill notice with an icon, pausing a running game while it is open. ShowPage records
 * whether it paused the game, and both buttons end in OnClose, which reports the confirmed flag
 * and resumes only on decline.
 */
using UnityEngine;

public class NoticeSkillUI : MonoBehaviour {
	const string Name = "NoticeSkillUI";
	
	public static NoticeSkillUI instance;
	
	public UILabel labMessage;
	public UISprite spLogo;
	
	private CallBack_Void_B callback;
	private int skillId;
	private bool needResume;
	private bool confirmed = false; //是否点击确定
	public static void Show(string message, int skillId, CallBack_Void_B callback,int depth = 0)
	{ 
		UIManager.instance.ShowPanel(Name, depth);
		instance.ShowPage(message, skillId, callback);
	}
	
	void Awake()
	{
		instance = this;
	}
	
	private void ShowPage(string message, int skillId, CallBack_Void_B callback)
	{
		// Assignment inside the condition: needResume keeps whether the game was running when the
		// panel opened.
		if(needResume = LTUIInterface.instance.IsGameRunState())
		{
			LTUIInterface.instance.SaveGameStateAndPause();
		}
		
		labMessage.text = message;
		this.callback = callback;
		this.skillId = skillId;
		confirmed = false;
		
		RefreshPage();
	}
	
	private void RefreshPage()
	{
		// The skill id is mapped to an item id to find the icon sprite.
		Item item = ItemManager.instance.GetItem(LTUIInterface.instance.mInf.getSkillItemId(skillId));
		spLogo.spriteName = item.spriteName;
	}
	
	public void OnConfirm()
	{
		confirmed = true;
		OnClose();
	}
	
	public void Close()
	{
		confirmed = false;
		OnClose();
	}
	
	public void OnClose()
	{
		// Invoked once per close, with true only after OnConfirm.
		if (callback != null)
        {
            callback(confirmed);
        }
		// Resumes only a game this panel paused, and only on decline. A confirmed close leaves it
		// paused here.
		if(needResume && !confirmed)
		{
			LTUIInterface.instance.ReverseGameState();
		}		
		UIManager.instance.HidePanel(Name,false);
	}
}
