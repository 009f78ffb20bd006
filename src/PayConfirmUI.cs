/*
 * Payment confirmation dialog that shows a message and reports confirm or cancel through a
 * callback. The flag stops OnClose from reporting again after a button has already done so.
 */
using UnityEngine;

public class PayConfirmUI : MonoBehaviour {
	const string Name = "PayConfirmUI";
	
	public static PayConfirmUI instance;
	
	public UILabel labMessage;
	
	private CallBack_Void_B callback;
	private bool flag = false; //是否点击确定
	public static void Show(string message,  CallBack_Void_B callback)
	{
		// Fixed depth 4000, where the other notice panels take a caller-given depth.
		UIManager.instance.ShowPanel(Name, 4000);
		instance.ShowPage(message,callback);
	}
	
	void Awake()
	{
		instance = this;
	}
	
	private void ShowPage(string message, CallBack_Void_B callback)
	{
		// Reset on each show, so a direct OnClose after a new show reports false.
		flag = false;
		labMessage.text = message;
		this.callback = callback;
	}
	
	public void OnConfirm()
	{
		flag = true;
        if (callback != null)
        {
            callback(true);
        }
        OnClose();
	}
	
	public void Close()
	{
		flag = true;
        if (callback != null)
        {
            callback(false);
        }
        OnClose();
	}
	
	public void OnClose()
	{
		if (!flag)
        {
            if (callback != null)
            {
                callback(false);
            }
        }		
		UIManager.instance.HidePanel(Name,false);
	}
}
