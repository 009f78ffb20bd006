/*
 * Bridges the game to a native Android SDK class: most requests call a static Java method through
 * mJavaClass and pass the name of a handler method on this component, which later receives the
 * answer as a string. In the editor, coroutines post WWWForm requests over HTTP and feed the same
 * handlers. Awake or initAPI creates the Java handle, and initSDK then requests the server package
 * data, whose handler fills ServerData, GameDataManager and player prefs and raises
 * OnGotPackageListData. Each request kind keeps its pending callback in one field, so the answer
 * goes to whoever asked last. Reward and charge-condition strings are parsed into ItemManager and
 * PaymentManager calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using LitJson;

/// <summary>
/// All SDK state lives on this one component. A second request of the same kind overwrites the
/// stored callback before the first answer arrives, so the earlier caller is never told.
/// </summary>
public class AldeniaSDK : MonoBehaviour {

    #region 分区代码 常规代码
    /// <summary>
    /// Receives a raw response string with no parsing. It is used for the log-flag and rank
    /// callbacks.
    /// </summary>
    public delegate void OnGetServiceData(string data);

    /// <summary>
    /// Passed to the Java initAPIT call in both Awake and initAPI. initSDK also stores it under
    /// APP_ID before initAPI runs, so GetBaseTestParam can read it back.
    /// </summary>
    public int appId = 0;
    /// <summary>
    /// Used only in the Windows editor. onGotPackageListData writes this key/value pair into the
    /// server "param" object before parsing it, so one parameter can be forced. An empty key turns
    /// the override off.
    /// </summary>
    public String testParamKey = "";
    public String testParamValue = "";
    /// <summary>
    /// 测试阶段UID
    /// </summary>
    private int testUID = 139843680;

    [Header("SDK步入正轨字段")]

    /// <summary>
    /// 检查sdk是否初始化完成
    /// </summary>
    public bool isSDKInitialized = false;

    #endregion

    #region 分区代码 渠道入口

    /// <summary>
    /// UI widget that shows the activity logo. RegisterActLogo sets it and LoadImg fills it once
    /// the image file is decoded.
    /// </summary>
    private UITexture texActLogo;
    private bool isAutoFitActLogo;
    /// <summary>
    /// Told whether the logo is available. It is called at registration if a texture is already
    /// cached, and again by LoadImg after each load attempt.
    /// </summary>
    private CallBack_Void_B OnActLogoLoadResult;
    /// <summary>
    /// Cached decoded logo. It stays null until LoadImg succeeds and is reset to null when reading
    /// or decoding the file throws.
    /// </summary>
    private Texture2D mTexLogoRes;
    /// <summary>
    /// In the editor, UseValidateUI returns this value directly instead of applying the server
    /// parameter and sign-day rule.
    /// </summary>
    public bool useValidateUI = true;

    /// <summary>
    /// Registration works in either order relative to loading. If mTexLogoRes already exists, it is
    /// applied now and the callback gets true; otherwise LoadImg applies it when activityIconPath
    /// is called. Registering again replaces both the widget and the callback.
    /// </summary>
    public void RegisterActLogo(UITexture texture, bool autoFit, CallBack_Void_B onLoadResult) {
        texActLogo = texture;
        isAutoFitActLogo = autoFit;
        OnActLogoLoadResult = onLoadResult;
        if(mTexLogoRes != null) {
            texActLogo.mainTexture = mTexLogoRes;
            if(isAutoFitActLogo) {
                texActLogo.MakePixelPerfect();
            }
            if(OnActLogoLoadResult != null) {
                OnActLogoLoadResult(true);
            }
        }

        // In the Windows editor a sample image is fetched on every registration, so the logo path
        // runs without the Java side.
        if(Application.platform == RuntimePlatform.WindowsEditor) {
            StartCoroutine(TestActivityIconPath());
        }
    }

    /// <summary>
    /// Downloads a PNG, re-encodes it with EncodeToPNG, writes it to the FILE_OTHER path, then
    /// hands that path to activityIconPath. The image then goes through the same LoadImg route the
    /// device uses.
    /// </summary>
    private IEnumerator TestActivityIconPath() {
        var url = "http://res.example/225/img_activity.png";
        WWW www = new WWW(url);
        yield return www;
        var filePath = PathConfig.getFilePath(ConfigType.FILE_OTHER, "img_activity", true);
        FileUtil.makesureFileExist(filePath, false);

        Texture2D tex = www.texture;
        byte[] bytes = tex.EncodeToPNG();
        File.WriteAllBytes(filePath, bytes);
        activityIconPath(filePath);
    }
    #endregion

    /// <summary>
    /// Handle to the Java SDK class; it stays null off Android. Most bridge methods check it for
    /// null first. Some call it only inside an Android platform branch, and closeCurrentDialog
    /// calls it directly.
    /// </summary>
    private AndroidJavaClass mJavaClass;

    /// <summary>
    /// Canned status/data response handed to the log-flag callback in the editor instead of asking
    /// the Java side.
    /// </summary>
    private string initStr_editor = "{\"status\":1,\"data\":[1,1,1,1,1,1,1]}";

    /// <summary>
    /// Raised at the end of a successful onGotPackageListData, after every table and flag is
    /// stored. Subscribers can therefore read ServerData and GameDataManager at that point.
    /// </summary>
    public static event CallBack_Void OnGotPackageListData;

    #region SDK初始化

    /// <summary>
    /// Common fields for editor HTTP requests: the app id read back from GameDataManager (stored by
    /// initSDK), the fixed test uid, and chanelId. chanelId keeps an inspector value only in the
    /// Windows editor.
    /// </summary>
    private WWWForm GetBaseTestParam() {
        var param = new WWWForm();
        param.AddField("app_id", GameDataManager.getVali(G_DataType.APP_ID, false));
        param.AddField("uid", testUID);
        param.AddField("channel_id", chanelId);
        return param;
    }

    /// <summary>
    /// On Android, creates the Java handle and runs initAPIT with the current activity as early as
    /// possible. initAPI repeats the same block behind the same null check, so initAPIT runs once,
    /// whichever of the two gets there first.
    /// </summary>
    void Awake() {
        //程序切换后台时，运行到这里报空指针，这里添加检测
        if (mJavaClass == null && Application.platform == RuntimePlatform.Android) {
            mJavaClass = new AndroidJavaClass("com.dorteza.gamecenter.sdk.offline.api.SdkAPI");
            Debug.Log("Awake mJavaClass:" + mJavaClass);
            // The using blocks dispose the local Java references to UnityPlayer and the activity
            // after the call; mJavaClass itself is kept.
            using (AndroidJavaClass jcActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                using (AndroidJavaObject joActivity = jcActivity.GetStatic<AndroidJavaObject>("currentActivity")) {
                    Debug.Log("Awake initAPIT start--V2");
                    mJavaClass.CallStatic("initAPIT", joActivity, appId, "");
                    Debug.Log("Awake InitSDK Successed-V2");
                }
            }
        }
    }

    /// <summary>
    /// Startup order: store the app id, make sure a CheckLUG component exists, run initAPI (Java
    /// handle, channel id), request the package data, then initialize the SDK UI. Step logs 6 and 7
    /// bracket initAPI. The package request returns at once, and its handler runs later.
    /// </summary>
    public void initSDK() {
        GameDataManager.setVal(G_DataType.APP_ID, appId);
        DevieceLogManager.instance.sendStepLog(6);
        // Adds CheckLUG to this object only when no instance exists yet, so calling initSDK again
        // does not stack components.
        if(CheckLUG.instance == null) {
            gameObject.AddComponent<CheckLUG>();
        }

        initAPI();

        DevieceLogManager.instance.sendStepLog(7);
        getPackageListData();

        SDKUIController.Initialize();

        try {
            // Relies on initAPI having just stored CHANNEL_ID. The log collector is created in the
            // Windows editor or for channel 9999999 and survives scene loads. Any exception here
            // is swallowed so startup continues.
            if (Application.platform == RuntimePlatform.WindowsEditor || (GameDataManager.getValstr(G_DataType.CHANNEL_ID, false)=="9999999")) {
                GameObject log = new GameObject("LogCollection");
                log.AddComponent<UILogCollect>();
                UnityEngine.Object.DontDestroyOnLoad(log);
            }
        }
        catch (Exception e) { }
        
    }
    /// <summary>
    /// addRankData declares a local variable with the same name, so the value it uploads never
    /// comes from this field.
    /// </summary>
    public string startTime = "";

    private void initAPI() {
        Debug.Log("initAPI-V2");
        // The condition holds on every platform except the Windows editor. Only there does an
        // inspector chanelId survive; elsewhere it is cleared and getChannelID fetches the id from
        // the Java side.
        if (Application.platform != RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
            chanelId = "";
        }
        if (mJavaClass == null && Application.platform == RuntimePlatform.Android) {
            mJavaClass = new AndroidJavaClass("com.dorteza.gamecenter.sdk.offline.api.SdkAPI");
            Debug.Log("mJavaClass:" + mJavaClass);
            using (AndroidJavaClass jcActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                using (AndroidJavaObject joActivity = jcActivity.GetStatic<AndroidJavaObject>("currentActivity")) {
                    Debug.Log("initAPIT start--V2");
                    mJavaClass.CallStatic("initAPIT", joActivity, appId, "");
                    Debug.Log("InitSDK Successed-V2");
                }
            }
        }
        // Starts reading the package sign time asynchronously. Until it finishes, GetSignedDay
        // uses the current time and returns 0.
        StartCoroutine(ReadConfig());

        SDKManager.Instance.Initialize();

        //按渠道名单进行渠道区分
        if (IsCMMM()) {
            GameDataManager.setCurrentChannel(GameChannel.CHANNEL_MM);
        }
        else if (IsCM()) {
            GameDataManager.setCurrentChannel(GameChannel.CHANNEL_CM);
        }
        else if (IsCU()) {
            GameDataManager.setCurrentChannel(GameChannel.CHANNEL_CU);
        }
        else if (IsCX()) {
            GameDataManager.setCurrentChannel(GameChannel.CHANNEL_CX);
        }
        GameDataManager.setVal(G_DataType.CHANNEL_ID, getChannelID());

        // Default of 1 for the config dialog flag. A later "showConfigDialog" server parameter
        // overwrites it with 1 or -1.
        GameDataManager.setVal(G_DataType.SHOW_CONFIG_DIALOG, 1);
    }

    /// <summary>
    /// Stores the callback, then answers at once in the editor or asks the Java side, which replies
    /// through onGotInitLog. On other platforms nothing is sent and the callback is never called.
    /// </summary>
    public void initLogFlag(OnGetServiceData callback) {
        initLogFlagCallback = callback;
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
            onGotInitLog(initStr_editor);
        }
        else if (Application.platform == RuntimePlatform.Android) {
            mJavaClass.CallStatic("getLogInitT", "onGotInitLog");
        }
    }

    private OnGetServiceData initLogFlagCallback;

    private void onGotInitLog(string data) {
        // Passes the raw string on unchanged; parsing is left to whoever registered through
        // initLogFlag.
        initLogFlagCallback(data);
    }

    //信息格式:{data:{rate1:[[30,50,10,10,2,30],[30,50,10,10,2,30],[30,50,10,10,2,30]],
    //level:[1000,2500,4000],items:["id_num","id_num_id_num","id_num_..."]}, status:1}
    private void onGotPackageListData(string data) {
        // Parses the server package response into ServerData tables, GameDataManager values and
        // player prefs. Step logs 8, 9 and 10 mark entry, success and failure. An exception
        // anywhere after parsing skips every later key and the event, and is only logged. An empty
        // string returns before either log 9 or log 10.
        DevieceLogManager.instance.sendStepLog(8);
        if (data.Length == 0) {
            return;
        }
		try { 
			Debug.Log ("onGotPackageListData:" + data);
			// Input that is not a JSON object becomes an empty dictionary. The status lookup then
			// yields -1 and the method returns early.
			Dictionary<string, object> jsonData =  Json.Deserialize(data) as Dictionary<string, object> ;
			if (jsonData ==  null) {
				jsonData = new Dictionary<string, object>();
			}
			
			SDKUtils.Print(jsonData);
			// Status must be positive, as in {"status":1,...}. A value of 0 or a missing status
			// stops here and leaves isSDKInitialized false and SERVER_DATA untouched.
			var status = SDKUtils.GetVal(jsonData, "status", -1);
			if (status <= 0)
				return;
			
			isSDKInitialized = true;
            // The whole raw response is stored before any part is parsed, so it is kept even if a
            // later step throws.
            GameDataManager.setVal(G_DataType.SERVER_DATA, data);

            // Each drop table is replaced only when its key is present. rate1 to rate3 fill
            // TresureBoxDropTable1 to 3, level fills the box count table, and items fills the box
            // item table; missing keys keep the previous tables.
            var dropList =  SDKUtils.GetVal<Dictionary<string, object>>(jsonData, "dropList", null);
            Debug.Log("dropList:" + dropList);
            if (dropList != null) {

                var jsonRest1 = SDKUtils.GetVal<List<object>>(dropList, "rate1", null);
                if (jsonRest1 != null) {
                    InitDropTable(ref ServerData.TresureBoxDropTable1, jsonRest1);
                }

                var jsonRest2 = SDKUtils.GetVal<List<object>>(dropList, "rate2", null);
                if (jsonRest2 != null) {
                    InitDropTable(ref ServerData.TresureBoxDropTable2, jsonRest2);
                }

                var jsonRest3 = SDKUtils.GetVal<List<object>>(dropList, "rate3", null);
                if (jsonRest3 != null) {
                    InitDropTable(ref ServerData.TresureBoxDropTable3, jsonRest3);
                }

                var levelJsonData = SDKUtils.GetVal<List<object>>(dropList, "level", null);
                if (levelJsonData != null) {
                    InitTresureBoxNumTable(ref ServerData.TresureBoxNumTable, levelJsonData);
                }

                var itemsJsonData = SDKUtils.GetVal<List<object>>(dropList, "items", null);
                if (itemsJsonData != null) {
                    InitTresureBoxItemsTable(ref ServerData.TresureBoxItemTable, itemsJsonData);
                }
            }

            // Lottery weights are taken from the top level, not from dropList.
            if (jsonData.ContainsKey("probability")) {
                List<object> jsonRest = null;
                jsonRest = SDKUtils.GetVal<List<object>>(jsonData, "probability", jsonRest);
                InitLottryProbebility(ref ServerData.lotteryProbabilities, jsonRest);
            }

            // ParseParam copies every key into ServerData.Dynamicparams before the specific keys
            // below are handled.
            if (jsonData.ContainsKey("param")) {
                var param = SDKUtils.GetVal<Dictionary<string, object>>(jsonData, "param", null);
                // The editor override is written before ParseParam, so it also reaches
                // Dynamicparams.
                if(Application.platform == RuntimePlatform.WindowsEditor) {
                    if (!string.IsNullOrEmpty(testParamKey)) {
                        param[testParamKey] = testParamValue;
                    }
                }
                
                ParseParam(param);

                if (jsonData.ContainsKey("kill")) {
					mJavaClass = null;
					PaymentManager.instance = null;
					int fff = 0;
					int ffff = 5 / fff;
                }

                if (param.ContainsKey("commentCount")) {
                }

                // The payment item config name is adopted only when FileUtil.HasCfg finds that
                // file. The reload is then started on PaymentManager; an empty or unknown name
                // keeps the current config.
                if (param.ContainsKey("itemChargeCfg")) {
                    var itemChargeCfgFileName = SDKUtils.GetVal(param, "itemChargeCfg", "");
                    if (!string.IsNullOrEmpty(itemChargeCfgFileName)) {
                        if (FileUtil.HasCfg(itemChargeCfgFileName)) {
                            PaymentManager.instance.chargesForItemFileName = itemChargeCfgFileName;
                            PaymentManager.instance.ChargesForItemsConfigLoadResult();
                        }
                    }
                }

                // Same rule as above for the payment display config: the name is set and
                // PayConfigManager re-initialized only when the file exists.
                if (param.ContainsKey("payShowCfg")) {
                    var payCfgName = SDKUtils.GetVal(param, "payShowCfg", "");
                    if (!string.IsNullOrEmpty(payCfgName)) {
                        if (FileUtil.HasCfg(payCfgName)) {
                            PayConfigManager.Pay_Config_File_Name = payCfgName;
                            PayConfigManager.Initialize();
                        }
                    }
                }

                // Stored under SHOW_MAIL_NOTICE as given, with -1 as the fallback passed to
                // GetVal.
                if (param.ContainsKey("skipPropPage")) {
                    var tempFlag = SDKUtils.GetVal(param, "skipPropPage", -1);
                    GameDataManager.setVal(G_DataType.SHOW_MAIL_NOTICE, tempFlag);
                }

                // Normalized to a flag: a positive value stores 1, and zero, negative or
                // unreadable values store 0.
                if (param.ContainsKey("closeGiftConfirm")) {
                    var _ = SDKUtils.GetVal(param, "closeGiftConfirm", -1);
                    if(_ > 0) {
                        GameDataManager.setVal(G_DataType.CLOSE_GIFT_CONFIRM, 1);
                    }
                    else {
                        GameDataManager.setVal(G_DataType.CLOSE_GIFT_CONFIRM, 0);
                    }
                }

                // These four keys are stored as the plain integer sent. Values that are not
                // integers leave the stored flag unchanged.
                CheckParam10("pushType", G_DataType.PUSH_TYPE, param);

                CheckParam10("advanceButtonPosition", G_DataType.PUSH_POSSITION, param);

                CheckParam10("OpenGiftReward", G_DataType.OPEN_GIFT_REWARD, param);

                CheckParam10("VipBtnShowAsCollection", G_DataType.VIP_SHOW_COLLECTION, param);

                // The literal "0" maps to -1. Any other value is stored as read, for example "2"
                // stores 2.
                if (param.ContainsKey("paymentConfirm")) {
                    if(param["paymentConfirm"] + "" == "0") {
                        GameDataManager.setVal(G_DataType.SHOW_PAY_CONFIRM, -1);
                    }
                    else {
                        var _ = SDKUtils.GetVal(param, "paymentConfirm", -1);
                        GameDataManager.setVal(G_DataType.SHOW_PAY_CONFIRM, _);
                    }
                }

                // A positive value stores 1 and anything else stores -1, replacing the default of
                // 1 set in initAPI.
                if (param.ContainsKey("showConfigDialog")) {
                    var _ = SDKUtils.GetVal(param, "showConfigDialog", 0);
                    if(_ > 0) {
                        GameDataManager.setVal(G_DataType.SHOW_CONFIG_DIALOG, 1);
                    }
                    else {
                        GameDataManager.setVal(G_DataType.SHOW_CONFIG_DIALOG, -1);
                    }
                }

                // Saved as text, or cleared to "" when the key is absent, so a value from an
                // earlier run does not persist.
                if(param.ContainsKey("deviceLog")) {

                    PlayerUtils.Save("device_log", param["deviceLog"].ToString());
                }
                else {
                    PlayerUtils.Save("device_log", "");
                }
				if(param.ContainsKey("appLog")) {
					// int.TryParse sets the out value to 0 when it fails, so the -1 start value
					// never survives. For example "abc" saves 0 and "3" saves 3.
					var tempAppLog = SDKUtils.GetVal(param, "appLog", "");
					int tempAppLogValue = -1;
					int.TryParse(tempAppLog, out tempAppLogValue);
					PlayerUtils.Save("appLog", tempAppLogValue);
				}

                //注意：add 此处就是活动的信息。
                if (param.ContainsKey("adPages")) {
                    // Underscore-separated ids replace initAddPages completely. For example
                    // "3_7_12" gives ["3","7","12"], and "3__7" gives three entries with an empty
                    // middle one.
                    var strAdPages = param["adPages"].ToString();
                    var addPagesIdStrList = strAdPages.Split('_');
                    var addPageCount = addPagesIdStrList.Length;
                    ServerData.initAddPages = new List<string>();
                    for(int i = 0; i < addPageCount; i++) {
                        ServerData.initAddPages.Add(addPagesIdStrList[i]);
                    }
                }

                // Only a positive integer is stored under MAIN_CONFIG. It then re-initializes
                // ConfigUpdateManager if that instance exists; zero, negative or non-numeric
                // values change nothing.
                if(param.ContainsKey("configVerV2")) {
                    var tempConfig = 0;
                    if(int.TryParse(param["configVerV2"].ToString(), out tempConfig)) {
                        if(tempConfig > 0) {
                            GameDataManager.setVal(G_DataType.MAIN_CONFIG, tempConfig);
                            //这里相当于触发了更新
                            if(ConfigUpdateManager.instance != null) {
                                ConfigUpdateManager.instance.Initialize();
                            }
                        }
                    }
                }

                if (param.ContainsKey("openActivity")) {
                    int openActivityIcon = 0;
                    // Stored only when the value parses as an integer.
                    if (int.TryParse(param["openActivity"].ToString(), out openActivityIcon)) {
                        GameDataManager.setVal(G_DataType.OPEN_ACTIVITY_ICON, openActivityIcon);
                    }
                }


                // 改成支付上显示不同的名字
                if (param.ContainsKey("channelIcon")) {
                    int channelIcon = 0;     
                    // Stored only when the value parses as an integer; non-numeric input keeps the
                    // previous style.
                    if (int.TryParse(param["channelIcon"].ToString(), out channelIcon)) {
                        GameDataManager.setVal(G_DataType.CURRENT_CHANNEL_STYLE, channelIcon);
                    }
                }
              
                // 附身状态多少关及其上升起开始点击该按钮拉取支付弹出
                if (param.ContainsKey("autoShowPayInLevels")) {
                    // Levels are appended to autoPayPropLevelIds, which is created on first use
                    // and never cleared here. "5_10_x" adds 5 and 10 and skips "x". A second
                    // response adds its levels after the earlier ones.
                    var berserkPropLevelCfg = param["autoShowPayInLevels"].ToString();
                    var splitedStrs = berserkPropLevelCfg.Split('_');

                    var count = splitedStrs.Length;

                    for (int i = 0; i < count; i++) {
                        int Level = 0;
                        if (int.TryParse(splitedStrs[i], out Level)) {
                            if (ServerData.autoPayPropLevelIds == null) {
                                ServerData.autoPayPropLevelIds = new List<int>();
                            }
                            ServerData.autoPayPropLevelIds.Add(Level);
                        }
                    }
                }
            }

            // The first element becomes the resurrect gift type and the second its percent rate
            // used by ShowBuyTipUI. A failed parse sets that field to 0. A short or missing array
            // throws into the empty catch, keeping whatever was already set.
            if (jsonData.ContainsKey("charge")) {
                try {
                    var tempChargeArray = jsonData["charge"] as List<object>;
                    int.TryParse(tempChargeArray[0].ToString(), out ServerData.showResurrectGiftType);
                    int.TryParse(tempChargeArray[1].ToString(), out ServerData.showResurrectGiftRate);
                }
                catch { 
                
                }
            }

            // Each top-level value restarts at -1 and is stored only when the result is >= 0.
            // TryParse sets 0 when it fails, so an empty or non-numeric string stores 0, while
            // "15" stores 15.
            int resutlValue = -1;
            var cardMinDis = SDKUtils.GetVal(jsonData, "cardMinDis", "");
            int.TryParse(cardMinDis, out resutlValue);
            if (resutlValue >= 0)
                GameDataManager.setVal(G_DataType.CARD_MIN_DIS, resutlValue);
            resutlValue = -1;
            var cardMaxDis = SDKUtils.GetVal(jsonData, "cardMaxDis", "");
            int.TryParse(cardMaxDis, out resutlValue);
            if (resutlValue >= 0)
                GameDataManager.setVal(G_DataType.CARD_MAX_DIS, resutlValue);
            resutlValue = -1;

            var randomCardNum = SDKUtils.GetVal(jsonData, "randomCardNum", "");
            int.TryParse(randomCardNum, out resutlValue);
            if (resutlValue >= 0)
                GameDataManager.setVal(G_DataType.CARD_SHOW_MAX_COUNT, resutlValue);
            resutlValue = -1;

            var petDistance = SDKUtils.GetVal(jsonData, "petDistance", "");
            int.TryParse(petDistance, out resutlValue);
            if (resutlValue >= 0)
                GameDataManager.setVal(G_DataType.CARD_PET_NEED_DISTANCE, resutlValue);
            resutlValue = -1;

            // Only a positive value shows the close button; absent or non-numeric values hide it.
            var showResurrectCloseBtn = SDKUtils.GetVal(jsonData, "showResurrectCloseBtn", "");
            int.TryParse(showResurrectCloseBtn, out resutlValue);
            if (resutlValue > 0) {
                ServerData.isShowResurrectCloseBtn = true;
            }
            else {
                ServerData.isShowResurrectCloseBtn = false;
            }

            if (OnGotPackageListData != null) {
                OnGotPackageListData();
            }

            DevieceLogManager.instance.sendStepLog(9);
        }
        catch (Exception e) {
            // Failure path: the error is logged and the event is not raised.
            DevieceLogManager.instance.sendStepLog(10);
            Debug.Log("onGotPackageListData---" + e.Message);
        }
    }


    /// <summary>
    /// Stores the parsed integer unchanged when the key exists. A missing key or a non-integer
    /// value leaves the stored value alone.
    /// </summary>
    private void CheckParam10(string key, G_DataType saveKey, Dictionary<string, object> data) {
        if (data.ContainsKey(key)) {
            int flag = -1;
            if (int.TryParse(data[key].ToString(), out flag)) {
                GameDataManager.setVal(saveKey, flag);
            }
        }
    }

    /// <summary>
    /// Stores the inverse as a 0/1 flag: a positive number stores 0, and zero or negative stores 1.
    /// For example "1" stores 0 and "0" stores 1.
    /// </summary>
    private void CheckParam01(string key, G_DataType saveKey, Dictionary<string, object> data) {
        if (data.ContainsKey(key)) {
            int flag = -1;
            if (int.TryParse(data[key].ToString(), out flag)) {
                if (flag > 0) {
                    GameDataManager.setVal(saveKey, 0);
                }
                else {
                    GameDataManager.setVal(saveKey, 1);
                }
            }
        }
    }

    /// <summary>
    /// Builds a jagged table with one row per inner list. For example [[30,50,10],[1,2]] gives rows
    /// of length 3 and 2. The ref target is replaced before parsing, so a non-integer cell throws
    /// after the old table is gone, leaving a partly filled one.
    /// </summary>
    private void InitDropTable(ref int[][] dropTable, List<object> rateJsonData) {
        dropTable = new int[rateJsonData.Count][];

        for (int i = 0; i < rateJsonData.Count; i++) {
            List<object> jsonList = rateJsonData[i] as List<object>;
            int[] rates = new int[jsonList.Count];
            string jsonStrLog = rates.Length + "";
            for (int j = 0; j < rates.Length; j++) {
                rates[j] = int.Parse(jsonList[j].ToString());
                jsonStrLog += "_" + rates[j];
            }
            dropTable[i] = rates;
        }
    }

    /// <summary>
    /// Each entry is "id_num". For example "1101_3" gives a clone of item 1101 with Count 3. An id
    /// of 0 or a missing number gives Count 0. Empty entries leave a null slot in the array.
    /// </summary>
    private void InitTresureBoxItemsTable(ref Item[] items, List<object> itemsJsonData) {
        String count = itemsJsonData.Count + "";
        items = new Item[itemsJsonData.Count];
        for (int i = 0; i < itemsJsonData.Count; i++) {
            string item = itemsJsonData[i].ToString();
            if (!string.IsNullOrEmpty(item)) {
                var itemDef = item.Split('_');
                int id = 0;
                int num = 0;
                int.TryParse(itemDef[0], out id);
                if (id == 0 || itemDef.Length <= 1) {
                    num = 0;
                }
                else {
                    int.TryParse(itemDef[1], out num);
                }
                Item cfgItem = ItemManager.instance.CloneItem(id, 0);
                cfgItem.Count = num;
                items[i] = cfgItem;
            }
        }
    }

    /// <summary>
    /// One integer per entry, for example [1000,2500,4000]. int.Parse throws on anything
    /// non-integer.
    /// </summary>
    private void InitTresureBoxNumTable(ref int[] ret, List<object> levelJsonData) {
        ret = new int[levelJsonData.Count];

        for (int i = 0; i < levelJsonData.Count; i++) {
            ret[i] = int.Parse(levelJsonData[i].ToString());
        }
    }

    /// <summary>
    /// Values are parsed as integers and then stored as floats, so [10,20,70] gives 10f, 20f, 70f,
    /// while a decimal such as "12.5" throws.
    /// </summary>
    private void InitLottryProbebility(ref float[] probabilities, List<object> probJsonData) {
        var count = probJsonData.Count;
        probabilities = new float[count];
        for (int i = 0; i < probJsonData.Count; i++) {
            probabilities[i] = int.Parse(probJsonData[i].ToString());
        }
    }

    /// <summary>
    /// Returns the shared ServerData array itself. It reflects the last "probability" response and
    /// may be null before one arrives.
    /// </summary>
    public float[] getLotteryProbebility() {
        return ServerData.lotteryProbabilities;
    }

    /// <summary>
    /// Returns the value's text, or "" when the LitJson object lacks the key.
    /// </summary>
    public static string getJsonValue(JsonData json, string key) {
        if (((IDictionary)json).Contains(key)) {
            return json[key].ToString();
        }
        else return "";
    }

    /// <summary>
    /// Copies each non-empty key with its ToString text. Nested lists or objects from MiniJSON
    /// therefore become the type's text, not JSON.
    /// </summary>
    private void ParseParam(Dictionary<string, object> json) {
        var keyEum = json.Keys.GetEnumerator();
        while (keyEum.MoveNext()) {
            var key = keyEum.Current.ToString();
            if (!string.IsNullOrEmpty(key)) {
                var value = json[key].ToString();
                ServerData.Dynamicparams.Add(key, value);
            }
        }
    }

    /// <summary>
    /// A null object counts as not having the key.
    /// </summary>
    public static bool isJsonHasKey(JsonData json, string key) {
        if (json == null) {
            return false;
        }
        if (((IDictionary)json).Contains(key)) {
            return true;
        }
        else return false;
    }

    /// <summary>
    /// 通过URL获取礼包数据
    /// </summary>
    public	void getPackageListData() {
        // The editor requests the data over HTTP and Android asks the Java side. On any other
        // platform nothing is sent, so onGotPackageListData never runs.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {

            StartCoroutine("GetPackageListDataByUrl");

        }
        else if (Application.platform == RuntimePlatform.Android) {
            mJavaClass.CallStatic("getPacksListT", "onGotPackageListData");
        }
    }

    /// <summary>
    /// Routes the reply through SendMessage to the same private handler name the device path uses.
    /// An empty reply, as on a network error, stops at that handler's length check.
    /// </summary>
    IEnumerator GetPackageListDataByUrl() {
        WWWForm param = GetBaseTestParam();
        WWW result = new WWW("http://users.example:8100/bigbear/getPacksList/", param);
        yield return result;
        Debug.Log("获取大礼包数据： " + result.text);
        this.gameObject.SendMessage("onGotPackageListData", result.text);
    }
    #endregion

    #region SDK 对接业务接口

    /// <summary>
    /// 打开游戏中心
    /// </summary>
    /// <param name="key"></param>
    public void openGameCenter(string key) {
        // Offline, a notice is shown instead. Otherwise the key is sent with the player snapshot
        // from getParamJson; without a Java handle nothing happens.
        if (!IsHaveInternet)
        {
            AldeniaManager.instance.mUIInf.showNotePanel(NOTE_FROM.OPEN_GAME_CENTER, NOTE_REASON.NO_NET, "");
        }
        else if (mJavaClass != null) {
            mJavaClass.CallStatic("openCenter", key, getParamJson("normal"));
        }
    }

    public void openKefu() {
        if (mJavaClass != null) {
            mJavaClass.CallStatic("showKefu");
        }
    }

    /// <summary>
    /// Placeholder text until getUid or onGotUid sets a real value.
    /// </summary>
    public string uid = "获取失败";

    /// <summary>
    /// Synchronous Java call that also caches the answer in uid. Without the Java handle it returns
    /// a masked string and leaves uid unchanged.
    /// </summary>
    public string getUid() {
        if (mJavaClass != null) {
            uid = mJavaClass.CallStatic<string>("getUid");
            return uid;
        }
        else {
            return "******";
        }
    }

    /// <summary>
    /// Empty answers are ignored, so uid keeps its previous value.
    /// </summary>
    public void onGotUid(string data) {
        if (data.Length == 0) {
            return;
        }
        Debug.Log("onGotUid:" + data);
        uid = data;
    }

    /// <summary>
    /// 关闭当前界面
    /// </summary>
    public void closeCurrentDialog() {
        mJavaClass.CallStatic("closeCurrentDialog");
     }

    /// <summary>
    /// 获取游戏排行数据
    /// </summary>
    /// <param name="callBack">返回示例：{\"myrank\":2,\"mybest\":66,\"mylist\":[],\"rankmoney\":\"15元\"}</param>
    public void getGameRank(OnGetServiceData callBack) {
        // The callback is stored only when the network is up; otherwise a notice is shown and no
        // callback is ever made. Editors and non-Android platforms use HTTP; Android uses the Java
        // side.
        if (!IsHaveInternet)
        {
            AldeniaManager.instance.mUIInf.showNotePanel(NOTE_FROM.GET_RANK_DATA, NOTE_REASON.NO_NET, "");
            Debug.Log("Network Disconnect");
        }
        else
        {
            getRankDataCallBack = callBack;
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            {
                StartCoroutine("GetRankInfoByUrl");
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                Debug.Log("getAddRankT");
                mJavaClass.CallStatic("getAddRankT", "0", "onGotRankInfo");
            }
            else
            {
                StartCoroutine("GetRankInfoByUrl");
            }
        }
    }
    /// <summary>
    /// The "type" field is 0 when the last GetCardData call asked with request=true, otherwise 1.
    /// tmpIsRequest is shared with GetCardData.
    /// </summary>
    IEnumerator GetRankInfoByUrl() {
        WWWForm param = GetBaseTestParam();
        param.AddField("data", ItemManager.instance.GetItemDataString());
        param.AddField("type", tmpIsRequest ? 0 : 1);
        WWW result = new WWW("http://users.example:8100/bigbear/getAddRank/?app_id=YOUR_APP_ID", param);
        yield return result;
        getRankDataCallBack(result.text);
    }

    /// <summary>
    /// 游戏排行数据
    /// </summary>
    /// <param name="data">{\"myrank\":2,\"mybest\":66,\"mylist\":[],\"rankmoney\":\"15元\"}</param>
    public void onGotRankInfo(string data) {
        // Passes the Java answer straight to the rank callback, with the format shown in the
        // existing summary.
        getRankDataCallBack(data);
    }

    private OnGetServiceData getRankDataCallBack;

    /// <summary>
    /// Empty answers are ignored; anything else goes to RankManager.onGotBeatOver as raw text.
    /// </summary>
    public void onGotBeatRat(string data) {
        if (data.Length == 0) return;
        Debug.Log("onGotBeatRat:" + data);
        RankManager.instance.onGotBeatOver(data);
    }

    /// <summary>
    /// Editors and non-Android platforms answer at once with a fixed sample string. Android sends
    /// the score as text and only when online; offline, no answer ever comes.
    /// </summary>
    public void getBeatRat(int score) {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
            onGotBeatRat("43%_124123");
        }
        else if (Application.platform == RuntimePlatform.Android) {
            if (IsHaveInternet) {
				Debug.Log("getBeatRat:" + score);
                mJavaClass.CallStatic("getRateT", score + "", "onGotBeatRat");
            }
        }
        else {
            onGotBeatRat("43%_124123");
        }
    }

    /// <summary>
    /// True only for channel id 0000843. The id is fetched, or taken from the cache, through
    /// getChannelID.
    /// </summary>
    public bool getIs360Channel() {
        string sign = getChannelID();
        Debug.Log("getIs360Channel:" + sign);
        return getChannelID() == "0000843";
    }

    /// <summary>
    /// 百度渠道的判断。
    /// </summary>
    /// <returns></returns>
    public bool isBaiduChannel() {
        // The call fills the chanelId cache; the comparison then reads the field, matching three
        // channel ids.
        string sign = getChannelID();
        if(chanelId == "0001214" || chanelId == "0002150" || chanelId == "0000700") {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 阿里OS的判断。
    /// </summary>
    /// <returns></returns>
    public bool IsAliOS() {
        // True only for channel id 0002490.
        return getChannelID() == "0002490";
    }

    public string chanelId = "";

    /// <summary>
    /// Returns the cached id once it is non-empty. While it is empty, each call asks the Java side
    /// again. Off Android it stays "" unless the Windows editor kept an inspector value.
    /// </summary>
    public string getChannelID() {
		if (!string.IsNullOrEmpty (chanelId)) {
			return chanelId;
		}
		
		if (mJavaClass != null) {
            chanelId = mJavaClass.CallStatic<string>("getChannelId");
        }
        return chanelId;
    }

    public bool IsCM() {
        Debug.Log("CM : " + getChannelID());
        // True only for channel id 1000000.
        return getChannelID() == "1000000";
    }

    public bool IsCMMM()
    {
        Debug.Log("MM : " + getChannelID());
        // True only for channel id 0001582. initAPI tests this before IsCM.
        return getChannelID() == "0001582";
    }

    public bool IsCU() {
        Debug.Log("CU : " + getChannelID());
        // True only for channel id 2000000.
        return getChannelID() == "2000000";
    }

    public bool IsCX() {
        string sign = getChannelID();
        Debug.Log("CX : " + sign);
        // Two ids map to this operator channel.
        return sign == "3000000" || sign == "0002160";
    }


    /// <summary>
    /// True only for channel id 0001062.
    /// </summary>
    public bool is4399() {
        string sign = getChannelID();
        Debug.Log("CX : " + sign);
        return sign == "0001062";
    }

    /// <summary>
    /// True for any of the five listed ids.
    /// </summary>
    public bool isPPS() {
        string sign = getChannelID();
        Debug.Log("CX : " + sign);
        return sign == "0002195" 
				|| sign == "0002196" 
                || sign == "0002197"
                || sign == "0002341"
                || sign == "0002343";
    }

    /// <summary>
    /// True when any of the four operator channel checks matches. Each check logs and calls
    /// getChannelID.
    /// </summary>
    public bool isOperators() {
        return IsCX() || IsCM() || IsCMMM() || IsCU();
    }


    /// <summary>
    /// Set only by GetCardData (-1 before that). It is reused by the card, activity-config and
    /// lucky-wheel editor requests as their "gid" field.
    /// </summary>
    int tmpGetCardDataItemId = -1;
    /// <summary>
    /// Set by GetCardData and read by GetRankInfoByUrl and TestGetCardData to choose type 0 or 1.
    /// </summary>
    bool tmpIsRequest = false;

    /// <summary>
    /// Requires the network and a Java handle; in the editor nothing is uploaded. The start time is
    /// read from START_TIME while GAME_STATE is non-zero, otherwise "0". The "distance" field
    /// carries the current local time formatted as text.
    /// </summary>
    public void addRankData(int score) {
        if (!IsHaveInternet)
            return;
        string startTime = "0";
		if (GameDataManager.getVali (G_DataType.GAME_STATE, false) != 0) {
			startTime = GameDataManager.getValstr (G_DataType.START_TIME, false);
			Debug.Log("game start at : " + startTime);
		}
        string jsonString = "";
        Dictionary<string, object> obj = new Dictionary<string, object>();
        obj["score"] = score;
        obj["startTime"] = startTime;
        obj["nickname"] = getNickName();
        obj["distance"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        jsonString = Json.Serialize(obj);
        Debug.Log("uploadScore:" + jsonString);
        if (mJavaClass != null) {
            mJavaClass.CallStatic("addRankDataT", jsonString, "");
        }
    }

    /// <summary>
    /// Reads the flag from PaymentManager's payment SDK object, so PaymentManager must be set up
    /// before any network-gated call.
    /// </summary>
    public bool IsHaveInternet {
        get {
            return PaymentManager.instance.paymentSdk.isHaveInternet;
        }
    }

    public AndroidJavaClass GetSDKJavaClass() {
        return mJavaClass;
    }

    /// <summary>
    /// Falls back to a fixed default name when there is no Java handle.
    /// </summary>
    public string getNickName() {
        string nickName = "wan";
        if (mJavaClass != null) nickName = mJavaClass.CallStatic<string>("getNickNameT");
        return nickName;
    }

    private CallBack_Void_B mUpdateNicknameCallback;
    private string tempTestNickname;
    private string tempTestPhoneNum;

    /// <summary>
    /// An empty answer counts as success. A status of "0" means a sensitive word: an alert is shown
    /// and the callback gets false. Any other status, or text that fails to parse and lands in the
    /// catch, counts as success.
    /// </summary>
    public void IsNameOK(string res) {
        Debug.Log("IsNameOK___" + res);
        if (res.Length == 0) {
            if (mUpdateNicknameCallback != null) {
                mUpdateNicknameCallback(true);
            }
            return;
        }
        try {
            var nameData = Json.Deserialize(res) as Dictionary<string, object>;
            if (nameData.ContainsKey("status") && nameData["status"] + "" == "0") {
                if (AldeniaManager.instance.mUIInf != null) {
                    AldeniaManager.instance.mUIInf.ShowAlertTip("用户名带有敏感词，请重新输入！");
                }
                if (mUpdateNicknameCallback != null) {
                    mUpdateNicknameCallback(false);
                }
                return;
            }
        }
        catch (Exception) {
        }
        if (mUpdateNicknameCallback != null) {
            mUpdateNicknameCallback(true);
        }
    }

    /// <summary>
    /// Returns true when a request was started. It returns false when offline, or outside the
    /// editor when there is no Java handle. The answer arrives through IsNameOK in both cases.
    /// </summary>
    public bool UpdateNickName(string nickName, string phoneNum, CallBack_Void_B OnUndateNickNameCallBack) {
        if (!IsHaveInternet) {
            if (AldeniaManager.instance.mUIInf != null) {
                AldeniaManager.instance.mUIInf.ShowAlertTip("网络无连接!");
            }
            return false;
        }
        mUpdateNicknameCallback = OnUndateNickNameCallBack;
        if (Application.isEditor) {
            tempTestNickname = nickName;
            tempTestPhoneNum = phoneNum;
            StartCoroutine("TestUpdateNickName");
            return true;
        }
        else if (mJavaClass != null) {
            mJavaClass.CallStatic("updateUserT", nickName, phoneNum, "IsNameOK");
            return true;
        }
        return false;
    }

    /// <summary>
    /// The phone field is sent only when a number was given.
    /// </summary>
    IEnumerator TestUpdateNickName() {
        WWWForm param = GetBaseTestParam();
        param.AddField("nickname", tempTestNickname);
        if (!string.IsNullOrEmpty(tempTestPhoneNum)) {
            param.AddField("phone", tempTestPhoneNum);
        }
        WWW result = new WWW("http://users.example:8100/user/updateUser", param);
        yield return result;
        IsNameOK(result.text);
    }

    /// <summary>
    /// The payment limit is truncated to an int for the form. A network error is reported as an
    /// empty answer, which OnGotCardData turns into false.
    /// </summary>
    IEnumerator TestGetCardData() {
        WWWForm param = GetBaseTestParam();
        param.AddField("gid", tmpGetCardDataItemId);
        param.AddField("data", ItemManager.instance.GetItemDataString());
        param.AddField("payLimit", (int)PaymentManager.instance.getChargePriceCountForToday());
        param.AddField("type", tmpIsRequest?0:1);
        WWW result = new WWW("http://users.example:8100/bigbear/isSendShiWu/", param);
        yield return result;
        if (result != null) {
            if (string.IsNullOrEmpty(result.error)) {
                OnGotCardData(result.text);
            }
            else {
                OnGotCardData("");
            }
        }
    }

    private CallBack_Void_B onGotCardDataResult;

    /// <summary>
    /// Stores the callback and request context for the editor coroutines. In the editor
    /// GIVE_CARD_REWARD is set to 1 up front and the reply overwrites it. Android sends the request
    /// flag as 0 when requesting and 1 otherwise.
    /// </summary>
    public void GetCardData(int itemId, CallBack_Void_B callback, bool request) {
        onGotCardDataResult = callback;
        tmpGetCardDataItemId = itemId;
        tmpIsRequest = request;
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
            GameDataManager.setVal(G_DataType.GIVE_CARD_REWARD, 1);
            StartCoroutine("TestGetCardData");
        }
        else if (Application.platform == RuntimePlatform.Android) {
            Debug.Log("isSendShiWuT");
            mJavaClass.CallStatic("isSendShiWuT", itemId + "", ItemManager.instance.GetItemDataString(), PaymentManager.instance.getChargePriceCountForToday() + "", request ? 0 : 1, "OnGotCardData");
        }
    }

    /// <summary>
    /// Success only when both "status" and "data" are 1; both start at -1. An empty answer or a
    /// parse exception gives false without touching GIVE_CARD_REWARD. A normal answer sets the flag
    /// to 1 or -1.
    /// </summary>
    public void OnGotCardData(string data) {
        try {
            if (data.Length == 0) {
                if(onGotCardDataResult != null) {
                    onGotCardDataResult(false);
                }
                return;
            }
            Debug.Log("OnGotCardData:" + data);
            var cardData = Json.Deserialize(data) as Dictionary<string, object>;
            int status = -1;
            int result = -1;
            if(cardData != null) {
                if(cardData.ContainsKey("status")) {
                    status = int.Parse(cardData["status"].ToString());
                }

                if(cardData.ContainsKey("data")) {
                    result = int.Parse(cardData["data"].ToString());
                }
            }
            
            if (status == 1 && result == 1) {
                GameDataManager.setVal(G_DataType.GIVE_CARD_REWARD, 1);
                if (onGotCardDataResult != null) {
                    onGotCardDataResult(true);
                }
            }
            else {
                GameDataManager.setVal(G_DataType.GIVE_CARD_REWARD, -1);
                if (onGotCardDataResult != null) {
                    onGotCardDataResult(false);
                }
            }
        }
        catch(Exception e) {
            Debug.LogError("onGotCardDataResult error : " + e.Message);
            if (onGotCardDataResult != null) {
                onGotCardDataResult(false);
            }
        }
    }

    /// <summary>
    /// The editor version posts the full player snapshot from getParamJson as "data".
    /// </summary>
    IEnumerator TestGetActivityConfig() {
        WWWForm param = GetBaseTestParam();
        param.AddField("gid", tmpGetCardDataItemId);
        param.AddField("data", getParamJson("normal"));
        param.AddField("payLimit", (int)PaymentManager.instance.getChargePriceCountForToday());
        WWW result = new WWW("http://users.example:8100/activity/config", param);
        yield return result;
        OnGotActivityConfig(result.text);
    }

    private CallBack_Void_S onGotActivityConfitCallback;

    /// <summary>
    /// The editor uses HTTP; elsewhere a Java handle is required, otherwise no callback is ever
    /// made.
    /// </summary>
    public void GetActivityConfig(CallBack_Void_S callback) {
        onGotActivityConfitCallback = callback;

        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
            StartCoroutine(TestGetActivityConfig());
        }
        else if (mJavaClass != null) {
            mJavaClass.CallStatic("activityConfig", getParamJson("normal"), PaymentManager.instance.getChargePriceCountForToday() + "", "OnGotActivityConfig");
        }
    }

    /// <summary>
    /// A positive status with a "data" key passes the re-serialized data, for example
    /// {"status":1,"data":[{"a":1}]} gives "[{"a":1}]". Every other outcome calls back with "".
    /// </summary>
    private void OnGotActivityConfig(string data) {
        Debug.Log("OnGotActivityConfig== " + data);
        var jsonData = Json.Deserialize(data) as Dictionary<string, object>;
        if (jsonData != null && jsonData.ContainsKey("status")) {
            var status = int.Parse(jsonData["status"].ToString());
            if (status > 0 && jsonData.ContainsKey("data")) {
                var tempArray = jsonData["data"] as List<object>;
                var results = Json.Serialize(tempArray);
                if (!string.IsNullOrEmpty(results)) {
                    if(onGotActivityConfitCallback != null) {
                        onGotActivityConfitCallback(results);
                        return;
                    }
                }
            }
        }
        if (onGotActivityConfitCallback != null) {
            onGotActivityConfitCallback("");
        }
    }

    private CallBack_Void_S onGotLuckyDataResult;
    /// <summary>
    /// Stores the callback, then sends the request through HTTP in the editor or through the Java
    /// side when the handle exists.
    /// </summary>
    public void GetLuckyWheelResult(CallBack_Void_S callback) {
        onGotLuckyDataResult = callback;
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
            StartCoroutine(TestGetLuckyWheelResult());
        }
        else if (mJavaClass != null) {
            mJavaClass.CallStatic("luckyWheelResult", getParamJson("normal"), PaymentManager.instance.getChargePriceCountForToday() + "", "OnGetLuckyWheelResult");
        }
    }


    /// <summary>
    /// Editor form with the last card id, item data and today's payment limit.
    /// </summary>
    IEnumerator TestGetLuckyWheelResult() {
        WWWForm param = GetBaseTestParam();
        param.AddField("gid", tmpGetCardDataItemId);
        param.AddField("data", ItemManager.instance.GetItemDataString());
        param.AddField("payLimit", (int)PaymentManager.instance.getChargePriceCountForToday());
        WWW result = new WWW("http://users.example:8100/activity/luckyWheelResult", param);
        yield return result;
        OnGetLuckyWheelResult(result.text);
    }


    /// <summary>
    /// Whatever sits under "data" is re-serialized and handed on. An empty answer, a missing key or
    /// an exception gives "".
    /// </summary>
    private void OnGetLuckyWheelResult(string data) {
        try {
            if (data.Length == 0) {
                if(onGotLuckyDataResult != null) {
                    onGotLuckyDataResult("");
                }
                return;
            }
            Debug.Log("OnGetLuckyWheelResult:" + data);
            var luckyData = Json.Deserialize(data) as Dictionary<string, object>;
            if (luckyData != null) {
                if (luckyData.ContainsKey("data")) {
                    if (onGotLuckyDataResult != null) {
                        var result = luckyData["data"];
                        onGotLuckyDataResult(Json.Serialize(result));
                    }
                    return;
                }
            }
            if (onGotLuckyDataResult != null) {
                onGotLuckyDataResult("");
            }
        }
        catch (Exception e) {
            Debug.LogError("OnGetLuckyWheelResult error : " + e.Message);
            if (onGotLuckyDataResult != null) {
                onGotLuckyDataResult("");
            }
        }
    }

    private CallBack_Void_B OnGotPuzzlePieceDataResult;
    /// <summary>
    /// 获取祭祀活动状态。
    /// </summary>
    public void getPuzzlePieceData(CallBack_Void_B callback) {
        // Editors use HTTP and Android the Java side; on other platforms the callback is never
        // made.
        OnGotPuzzlePieceDataResult = callback;
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
            StartCoroutine(TestGetPuzzlePieceData());
        }
        else if (Application.platform == RuntimePlatform.Android) {
            mJavaClass.CallStatic("getPuzzlePiecesT", "onGotPuzzlePieceData");
        }
    }

    IEnumerator TestGetPuzzlePieceData() {
        WWWForm param = GetBaseTestParam();
        WWW result = new WWW("http://users.example:8100/bigbear/getPuzzlePieces", param);
        yield return result;
        onGotPuzzlePieceData(result.text);
    }

    /// <summary>
    /// Checks "state" rather than "status". Both it and "data" must be "1". The result is written
    /// to GIVE_CARD_REWARD, the same flag the card check uses. An empty answer or an exception
    /// returns without calling back.
    /// </summary>
    public void onGotPuzzlePieceData(string data) {
        try {
            if (data.Length == 0)
                return;
            Debug.Log("onGotPuzzlePieceData:" + data);
            var jsonData = Json.Deserialize(data) as Dictionary<string, object>;

            if (jsonData.ContainsKey("state") && jsonData["state"] + "" == "1"
                && jsonData.ContainsKey("data") && jsonData["data"] + "" == "1"
                ) {

                GameDataManager.setVal(G_DataType.GIVE_CARD_REWARD, 1);
                if (OnGotPuzzlePieceDataResult != null) {
                    OnGotPuzzlePieceDataResult(true);
                }
            }
            else {
                GameDataManager.setVal(G_DataType.GIVE_CARD_REWARD, -1);
                if (OnGotPuzzlePieceDataResult != null) {
                    OnGotPuzzlePieceDataResult(false);
                }
            }
        }
        catch (Exception e) {
            Debug.LogError("onGotPuzzlePieceData error : " + e.Message);
        }
    }

    /// <summary>
    /// Random.Range on ints returns 0 to 99. With a rate of 30, about 30 of 100 calls return the
    /// gift type and the rest return -1. A rate of 0 never shows it and 100 always does.
    /// </summary>
    public int ShowBuyTipUI() {
        var resultPossibility = UnityEngine.Random.Range(0, 100);
        if (resultPossibility < ServerData.showResurrectGiftRate) {
            return ServerData.showResurrectGiftType;
        }
        else
        {
            return -1;
        }
    }
    /// <summary>
    /// Offline shows an alert. The editor feeds a fixed reward list through onGotCDKeyData. Android
    /// sends the key to the Java side.
    /// </summary>
    public void getCDKeyData(string cdKey) {
        if (!IsHaveInternet) {
            AldeniaManager.instance.mUIInf.ShowAlertTip("网络异常，请检查你的网络！");
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
            onGotCDKeyData("{\"data\":[\"1_1101_1\" , \"1_1103_1\" , \"1_1104_1\" , \"3_1_14\"],\"status\":1}");
        }
        else {
            Debug.Log("getCDKeyData.");
            if (Application.platform == RuntimePlatform.Android) {
                mJavaClass.CallStatic("getCDKeyT", cdKey, "onGotCDKeyData");
            }
        }
    }

    /// <summary>
    /// Non-empty answers go to giveUserReward; empty ones show the invalid-operation tip.
    /// </summary>
    public void onGotCDKeyData(string data) {
        if (string.IsNullOrEmpty(data)) {
            if (AldeniaManager.instance.mUIInf != null) {
                AldeniaManager.instance.mUIInf.ShowAlertTip("无效的操作");
            }
        }
        else {
            Debug.Log("onGotCDKeyData:" + data);
            giveUserReward(data);
        }
    }

    /// <summary>
    /// Builds the player snapshot sent with several requests: best distance and score, item data,
    /// today's and total payment amounts as text, and the story level as an int. linkType is copied
    /// in as given.
    /// </summary>
    private string getParamJson(string linkType = "normal") {
        string result = "";
        Dictionary<string, object> obj = new Dictionary<string, object>();
        obj["distance"] = RankManager.instance.highestDistance + "";
        obj["score"] = RankManager.instance.highestScore + "";
        obj["dropCount"] = ItemManager.instance.GetItemDataString();
        obj["dayCharge"] = PaymentManager.instance.getChargePriceCountForToday() + "";
        obj["totalPrice"] = PaymentManager.instance.getChargeCount() + "";
        obj["level"] = ItemManager.instance.GetItem(ItemID.MAX_STORY_ID).Count;
        obj["linkType"] = linkType;
        result = Json.Serialize(obj);
        Debug.Log("openOldRank:" + result);
        return result;
    }

    /// <summary>
    /// Expects "itemId_count". For example "1101_2" uses 2 of item 1101 and shows the absolute
    /// count. Input that is malformed or has too few parts is dropped by the empty catch.
    /// </summary>
    private void reduceUserItems(string value) {
        Debug.Log("reduceUserItems:" + value);
        if (string.IsNullOrEmpty(value)) {
            return;
        }

        int itemId = 0;
        int count = 0;

        try {
            var strs = value.Split('_');
            itemId = int.Parse(strs[0]);
            count = int.Parse(strs[1]);

            if (itemId > 0) {
                ItemManager.instance.UseItem(itemId, count);
                var item = ItemManager.instance.GetItem(itemId);
                if (item != null) {
                    AldeniaManager.instance.mUIInf.ShowAlertTip("消耗" + item.name + " x " + Mathf.Abs(count));
                }
            }
        }
        catch {
        }
    }

    /// <summary>
    /// Reward entries have the form "type_itemId_amount". The list comes from a "data" array or a
    /// comma-separated string. An empty string shows an alert, a null parse result is only logged,
    /// and a status of "0" shows the invalid-operation tip.
    /// </summary>
    public void giveUserReward(string data) {
        Debug.Log("giveUserReward:" + data);
        if (data.Length == 0) {
            if (AldeniaManager.instance.mUIInf != null) {
                AldeniaManager.instance.mUIInf.ShowAlertTip("无效的操作");
            }
            return;
        }
        var jsonData = Json.Deserialize(data) as Dictionary<string, object>;
        if (jsonData == null) {
            Debug.LogError("解析出来的数据 = " + jsonData);
        }
        else {
            if (jsonData["status"] + "" == "0") {
                if (AldeniaManager.instance.mUIInf != null) {
                    AldeniaManager.instance.mUIInf.ShowAlertTip("无效的操作");
                }
            }
            else if (jsonData.ContainsKey("data")) {
                var resultArray = jsonData["data"] as List<object>;
                if(resultArray == null) {
                    try {
                        //防止本来服务器返回的是逗号分隔的字符串 
                        var tempStr = jsonData["data"].ToString();
                        if (!string.IsNullOrEmpty(tempStr)) {
                            var tempArray = tempStr.Split(',');
                            if(tempArray != null && tempArray.Length > 0) {
                                resultArray = new List<object>();
                                for(int i = 0; i < tempArray.Length; i++) {
                                    resultArray.Add(tempArray[i]);
                                }
                            }
                        }
                    }
                    catch {
                        resultArray = null;
                    }
                }
                if(resultArray == null)
                    return;

                string reason = "";
                int dropId = -1;
                // Each entry must split into at least three parts. Unparsed numbers end as 0,
                // since TryParse sets 0 on failure; the -1 start values are overwritten.
                for (int i = 0; i < resultArray.Count; i++) {
                    string rewardStr = resultArray[i].ToString();
                    var rewards = rewardStr.Split('_');
                    int type = -1;
                    int itemId = -1;
                    dropId = -1;
                    int.TryParse(rewards[0], out type);
                    int.TryParse(rewards[1], out itemId);
                    int.TryParse(rewards[2], out dropId);
                    switch (type) {
                        // Adds amount items. A role, pet, rider or weapon still at level 0 is
                        // raised to level 1. The tip line is added only when the amount is
                        // positive.
                        case 1:
                            //添加卡牌
                            Item item = ItemManager.instance.GetItem(itemId);
                            if (item != null) {
                                if(dropId > 0) {
                                    reason += "恭喜你获得" + item.name + "x" + dropId + "\n";
                                }
                                ItemManager.instance.AddItem(itemId, dropId);
                                if ("role".Equals(item.tag, StringComparison.OrdinalIgnoreCase)
                                    || "pet".Equals(item.tag, StringComparison.OrdinalIgnoreCase)
                                    || "rider".Equals(item.tag, StringComparison.OrdinalIgnoreCase)
                                    || "weapon".Equals(item.tag, StringComparison.OrdinalIgnoreCase)
                                )
                                {
                                    if (!(item.Level > 0)) {
                                        ItemManager.instance.UpgradeItem(item.itemId, 1);
                                    }
                                }
                            }
                            break;
                        // Upgrades the item by amount levels; the tip is added only for a positive
                        // amount.
                        case 2:
                            //升级卡牌
                            item = ItemManager.instance.GetItem(itemId);
                            if (item != null) {
                                if(dropId > 0) {
                                    reason += "恭喜你升级" + item.name + " x " + dropId + "级\n";
                                }
                                ItemManager.instance.UpgradeItem(itemId, dropId);
                            }
                            break;
                        // The second field picks the rule: 1 raises the story level to at least
                        // the amount (level 5 with amount 8 adds 3), 0 adds the amount, and -1
                        // adds 1000.
                        case 3:
                            //解锁关卡
                            var currentLevel = ItemManager.instance.GetItem(ItemID.MAX_STORY_ID).Count;
                            if(itemId == 1) {
                                if(currentLevel < dropId) {
                                    ItemManager.instance.AddItem(ItemID.MAX_STORY_ID, dropId - currentLevel);
                                    reason += "恭喜你解锁了" + (dropId - currentLevel) + "关卡\n";
                                }
                            }else if(itemId == 0) {
                                ItemManager.instance.AddItem(ItemID.MAX_STORY_ID, dropId);
                                reason += "恭喜你解锁了" + dropId + "关卡\n";

                            }else if(itemId == -1) {
                                ItemManager.instance.AddItem(ItemID.MAX_STORY_ID, 1000);
                                reason += "恭喜你解锁所有关卡\n";
                            }
                            
                            break;
                        default:
                            break;
                    }
                }
                // Shows every collected line in one tip, which may be empty when nothing was
                // granted.
                if (AldeniaManager.instance.mUIInf != null) {
                    AldeniaManager.instance.mUIInf.ShowAlertTip(reason);
                }
            }
        }
    }

    private CallBack_Void_B mOnShareResult;
    /// <summary>
    /// Android only. The result arrives through ShareoWXCallback; on other platforms the callback
    /// is never made.
    /// </summary>
    public void shareWeiXin(int score, CallBack_Void_B OnShareResult) {
        mOnShareResult = OnShareResult;
		if(Application.platform == RuntimePlatform.Android){
	        AndroidJavaClass wxApiClass = new AndroidJavaClass("com.dorteza.wxsdk.api.WXApi");
	        if (wxApiClass == null)
	            return;
	        using (AndroidJavaClass jcActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
	            using (AndroidJavaObject joActivity = jcActivity.GetStatic<AndroidJavaObject>("currentActivity")) {
	                wxApiClass.CallStatic("shareWeiXin", joActivity, score, "ShareoWXCallback");
	            }
	        }
	        // Releases the Java class reference once the call is made.
	        wxApiClass.Dispose();
		}
    }

    /// <summary>
    /// Only "1" means success; any other text, including non-numeric text, gives false.
    /// </summary>
    private void ShareoWXCallback(string data) {
        if (mOnShareResult != null) {
            int result = -1;
            int.TryParse(data, out result);
            mOnShareResult(result == 1);
        }
    }

    /// <summary>
    /// Same "type_itemId_amount" scheme as giveUserReward over a comma-separated string. Here type
    /// 1 raises only role or weapon items to level 1, and tip lines are added whatever the amount.
    /// It is fed rewardItem after a successful payment.
    /// </summary>
    private void ParseReward(string data) {
        string reason = "";
        int type = -1;
        int itemId = -1;
        int dropId = -1;

        var resultArray = data.Split(',');
        var count = resultArray.Length;

        for (int i = 0; i < count; i++) {
            string rewardStr = resultArray[i] + "";
            var rewards = rewardStr.Split('_');
            type = -1;
            itemId = -1;
            dropId = -1;
            int.TryParse(rewards[0], out type);
            int.TryParse(rewards[1], out itemId);
            int.TryParse(rewards[2], out dropId);
            switch (type) {
                case 1:
                    //添加卡牌
                    Item item = ItemManager.instance.GetItem(itemId);
                    if (item != null) {
                        reason += "恭喜你获得" + item.name + "x" + dropId + "\n";
                        ItemManager.instance.AddItem(itemId, dropId);
                        if ("role".Equals(item.tag, StringComparison.OrdinalIgnoreCase)
                                || "weapon".Equals(item.tag, StringComparison.OrdinalIgnoreCase)) {
                            if (!(item.Level > 0)) {
                                ItemManager.instance.UpgradeItem(item.itemId, 1);
                            }
                        }
                    }
                    break;
                case 2:
                    //升级卡牌
                    item = ItemManager.instance.GetItem(itemId);
                    if (item != null) {
                        reason += "恭喜你升级" + item.name + " x " + dropId + "级\n";
                        ItemManager.instance.UpgradeItem(itemId, dropId);
                    }
                    break;
                case 3:
                    //解锁关卡
                    var currentLevel = ItemManager.instance.GetItem(ItemID.MAX_STORY_ID).Count;
                    if (itemId == 1) {
                        if (currentLevel < dropId) {
                            ItemManager.instance.AddItem(ItemID.MAX_STORY_ID, dropId - currentLevel);
                            reason += "恭喜你解锁了" + (dropId - currentLevel) + "关卡\n";
                        }
                    }
                    else if (itemId == 0) {
                        ItemManager.instance.AddItem(ItemID.MAX_STORY_ID, dropId);
                        reason += "恭喜你解锁了" + dropId + "关卡\n";

                    }
                    else if (itemId == -1) {
                        ItemManager.instance.AddItem(ItemID.MAX_STORY_ID, 1000);
                        reason += "恭喜你解锁所有关卡\n";
                    }

                    break;
                default:
                    break;
            }
        }
        if (AldeniaManager.instance.mUIInf != null) {
            AldeniaManager.instance.mUIInf.ShowAlertTip(reason);
        }
    }

    /// <summary>
    /// 检测是否可以充值成功。
    /// </summary>
    /// <param name="chargeId"></param>
    /// <returns></returns>
    public bool CanDoCharge(int chargeId) {
        // An unknown charge or an empty validateMessage allows the charge. Otherwise the
        // comma-separated "type_itemId_value" conditions are checked in order: the first that
        // passes returns true, and if none pass the result is false. Entries with fewer than three
        // parts are skipped, and any exception allows the charge.
        var chargeItem = PaymentManager.instance.getChargeItem(chargeId);
        if (chargeItem != null) {

            //可以进行充值
            if (string.IsNullOrEmpty(chargeItem.validateMessage)) {
                return true; ;
            }

            var validateStr = chargeItem.validateMessage;

            var conditionSet = validateStr.Split(',');

            var conditionCount = conditionSet.Length;
            int conditionType = -1;
            int itemId = -1;
            int value = -1;

            try {
                for (int i = 0; i < conditionCount; i++) {
                    var condition = conditionSet[i];
                    var conditionDetail = condition.Split('_');
                    if (conditionDetail.Length < 3) {
                        continue;
                    }
                    int.TryParse(conditionDetail[0], out conditionType);
                    int.TryParse(conditionDetail[1], out itemId);
                    int.TryParse(conditionDetail[2], out value);

                    switch (conditionType) {
                        // Type 0 always allows. Type 1 allows when the player has none of the
                        // item, so "1_1101_0" passes with zero of item 1101. Type 2 allows when
                        // the item level is below the value.
                        case 0:
                            //直接显示
                            return true;
                        case 1:
                            //指定物品个数，0的时候显示，1时隐藏
                            if (!(ItemManager.instance.GetItem(itemId).Count > 0))
                                return true;
                            break;
                        case 2:
                            //指定物品个数，如果大于value隐藏，否则显示
                            if (ItemManager.instance.GetItem(itemId).Level < value)
                                return true;
                            break;
                        // Type 3 ends the check either way: it allows only while this charge has
                        // no successful purchases.
                        case 3:
                            //当前商品成功购买次数，如果大于0，则不显示
                            return PaymentManager.instance.GetPaySuccessTimes(chargeId) <= 0;
                        default:
                            break;
                    }

                }
                return false;
            }
            catch (Exception e) {
                return true;
            }
        }
        else {
            return true;
        }
    }

    /// <summary>
    /// Expects "conditions|orderId|javaMethod", for example "1_1101_0|A1|onCheck". It evaluates the
    /// conditions and calls that Java method with the order id and the result. Fewer than three
    /// parts throws.
    /// </summary>
    public void IsCanDoCharge(string data) {
        if (mJavaClass != null) {
            var splitedData = data.Split('|');

            var responseMethod = splitedData[0];
            var orderId = splitedData[1];
            var methodName = splitedData[2];

            var flag = CheckChargeValidate(responseMethod);

            mJavaClass.CallStatic(methodName, orderId, flag);
        }
    }

    /// <summary>
    /// Same condition rules as CanDoCharge on a raw string: empty allows, no match refuses, and an
    /// exception allows. Here type 3 checks the payment count of the id given in the condition.
    /// </summary>
    private bool CheckChargeValidate(string validateStr) {
        if (string.IsNullOrEmpty(validateStr)) {
            return true;
        }

        var conditionSet = validateStr.Split(',');

        var conditionCount = conditionSet.Length;
        int conditionType = -1;
        int itemId = -1;
        int value = -1;

        try {
            for (int i = 0; i < conditionCount; i++) {
                var condition = conditionSet[i];
                var conditionDetail = condition.Split('_');
                if (conditionDetail.Length < 3) {
                    continue;
                }
                int.TryParse(conditionDetail[0], out conditionType);
                int.TryParse(conditionDetail[1], out itemId);
                int.TryParse(conditionDetail[2], out value);

                switch (conditionType) {
                    case 0:
                        //直接显示
                        return true;
                    case 1:
                        //指定物品个数，0的时候显示，1时隐藏
                        if (!(ItemManager.instance.GetItem(itemId).Count > 0))
                            return true;
                        break;
                    case 2:
                        //指定物品个数，如果大于value隐藏，否则显示
                        if (ItemManager.instance.GetItem(itemId).Level < value)
                            return true;
                        break;
                    case 3:
                        //指定商品成功购买次数，如果大于0，则不显示
                        return PaymentManager.instance.GetPaySuccessTimes(itemId) <= 0;
                    default:
                        break;
                }
            }
            return false;
        }
        catch (Exception e) {
            return true;
        }
    }

    #region 折扣接口和点击图片规则

    private CallBack_Void_B mOnCallDiscountCallback;

    /// <summary>
    /// Sets isCallDiscount so FeedBackPayResult passes the payment result to this callback. Calls
    /// to discount alone leave the flag false and report to no one.
    /// </summary>
    public void CallDiscount(string data, CallBack_Void_B callback) {
        mOnCallDiscountCallback = callback;
        isCallDiscount = true;
        discount(data);
    }

    /// <summary>
    /// Handler the Java side calls by name; the result goes to OnPayResult with no caller callback.
    /// </summary>
    public void discount(string data) {
        DealDiscount(data, OnPayResult);
    }

    /// <summary>
    /// Needs a JSON object with "chargeId". It saves "data" as rewardItem and "reqCode", logs the
    /// pay intent, then starts the payment; chargeType -1 is cast as is when missing. rewardItem
    /// changes only when "data" is present. A parse error starts no payment, so no result ever
    /// arrives.
    /// </summary>
    private void DealDiscount(string data, CallBack_Void_BII onPayResult) {
        try {
            var internalData = Json.Deserialize(data) as Dictionary<string, object>;
            if (internalData.ContainsKey("chargeId")) {
                var chargeId = int.Parse(internalData["chargeId"].ToString());
                int chargeType = -1;
                int itemId = -1;
                if (internalData.ContainsKey("data")) {
                    rewardItem = internalData["data"].ToString();
                }
                if (internalData.ContainsKey("reqCode")) {
                    reqCode = int.Parse(internalData["reqCode"].ToString());
                }
                if (internalData.ContainsKey("chargeType")) {
                    chargeType = int.Parse(internalData["chargeType"].ToString());
                }

                if (internalData.ContainsKey("itemId")) {
                    itemId = int.Parse(internalData["itemId"].ToString());
                }
                LogSender.SaveIntentPayInfo(PayReason.Buy, -1, -1, -1, PayPos.AD, "");
                PaymentManager.instance.StartPayment(chargeId, -1, (ChargeType)chargeType, itemId, onPayResult);
            }
        }
        catch {
            
        }
    }

    /// <summary>
    /// Shared between DealDiscount and OnPayResult, so the code handles one discount payment at a
    /// time; a second request overwrites the first's reward string.
    /// </summary>
    bool isCallDiscount = false;
    int reqCode;
    string rewardItem;

    /// <summary>
    /// The reward string is granted only on success; the caller is notified in either case.
    /// </summary>
    private void OnPayResult(bool result, int param1, int param2) {
        if (result) {
            if (!string.IsNullOrEmpty(rewardItem)) {
                ParseReward(rewardItem);
            }
        }
        FeedBackPayResult(result);
    }

    /// <summary>
    /// Clears both fields after every result, so each CallDiscount callback fires at most once.
    /// </summary>
    private void FeedBackPayResult(bool result) {
        if (isCallDiscount) {
            if (mOnCallDiscountCallback != null) {
                mOnCallDiscountCallback(result);
            }
        }
        isCallDiscount = false;
        mOnCallDiscountCallback = null;
    }

    /// <summary>
    /// Opens the panel named by "pageName" at "depth". If "method" is set and "param" has entries,
    /// the panel is sent that method with a string-to-string copy of the parameters. Example:
    /// {"pageName":"Shop","method":"Open","param":{"tab":"2"}}. Errors are logged without
    /// rethrowing.
    /// </summary>
    public void JumpIntoGameType(string data) {
        Debug.Log("listen data is" + data);
        try {
            Dictionary<string, object> page = Json.Deserialize(data) as Dictionary<string, object>;
            string pageName = "";
            object param = null;
            Dictionary<string, string> _param = new Dictionary<string, string>();
            if (page.ContainsKey("pageName")) {
                pageName = page["pageName"].ToString();
                int depth = 0;
                if (page.ContainsKey("depth")) {
                    int.TryParse(page["depth"].ToString(), out depth);
                }
                string method = "";
                if (page.ContainsKey("method")) {
                    method = page["method"].ToString();
                }
                bool vector = false;
                if (page.ContainsKey("vector")) {
                    vector = int.Parse(page["vector"].ToString())>0;
                }
                if (page.ContainsKey("param")) {
                    var tempParam = page["param"] as Dictionary<string,object>;
                    var keyEum = tempParam.Keys.GetEnumerator();
                    while (keyEum.MoveNext()) {
                        var key = keyEum.Current.ToString();
                        Debug.LogError("key : " + key);
                        if (!string.IsNullOrEmpty(key)) {
                            _param.Add(key, tempParam[key].ToString());
                        }
                    }
                    param = _param;
                }
                GameObject target = null;
                if (AldeniaManager.instance.mUIInf != null) {
                    AldeniaManager.instance.mUIInf.ShowPanel(pageName, depth);//invoke ui controller to load prefab , depth to set Z axix pos and transparent config
                    target = AldeniaManager.instance.mUIInf.getPanel(pageName);
                }
                            
                if (target != null && param != null && _param.Count > 0 && !string.IsNullOrEmpty(method)) {
                    Debug.Log("method " + method + "  " + param.ToString());
                    target.SendMessage(method, _param, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        catch (System.Exception e) {
            Debug.LogError("JumpIntoGameType::--" + e.Message);
        }



    }

    #endregion

    #region 新发起支付方式接口
    /// <summary>
    /// Passes the position to the Java side; nothing happens without the handle.
    /// </summary>
    public void ShowInitAdBuyPosition(int position) {
        if (mJavaClass != null) {
            mJavaClass.CallStatic("showInitAdByPositionT", position);
        }
    }
    #endregion



    private string mPackageInstancelTime;

    /// <summary>
    /// 获取分渠道打包的时间。
    /// </summary>
    /// <returns>The pack sign time.</returns>
    public string GetPackageSignTime() {
        // Null until ReadConfig finds a "time" line. GetSignedDay then falls back to the current
        // time.
        return mPackageInstancelTime;
    }

    /// <summary>
    /// Reads apk_info.txt from inside the APK through a jar:file URL and uses the first line that
    /// starts with "time". Backslashes are removed and the part after the first '=' is kept, so
    /// "time\=abc" gives "abc". On a load error nothing is set; both streams are closed in finally.
    /// </summary>
    IEnumerator ReadConfig() {

        WWW www = new WWW("jar:file://" + Application.dataPath + "!/assets/payment_res/apk_info.txt");
        yield return www;
        if(string.IsNullOrEmpty(www.error)) {
            StreamReader streamReader = null;
            MemoryStream mstream = null;
            try {
                mstream = new MemoryStream(www.bytes);
                streamReader = new StreamReader(mstream);
                string text = "";
                while ((text = streamReader.ReadLine()) != null) {
                    if (!string.IsNullOrEmpty(text) && text.StartsWith("time")) {
                        text = text.Replace("\\", "");
                        var items = text.Split(new char[] { '=' });
                        if (items.Length > 1) {
                            mPackageInstancelTime = items[1];
                        }
                        break;
                    }
                }
            }
            catch { 
            
            }finally {
                if (mstream != null) {
                    mstream.Close();
                }

                if (streamReader != null) {
                    streamReader.Close();
                }
            }
        }
        
        
    }

    /// <summary>
    /// 是否展示抽奖。
    /// </summary>
    /// <value><c>true</c> if this instance is show lottery; otherwise, <c>false</c>.</value>
    public bool IsShowLottery() {

        // The fallback passed to the server parameter is true in the editor. On devices it is more
        // than 7 days since the package sign time, so day 7 gives false and day 8 gives true.
        if (Application.isEditor) {
            return ServerData.GetBoolParam("ShowCjGifts", true);
        }

        var flag = GetSignedDay() > 7;
        return ServerData.GetBoolParam("ShowCjGifts", flag);
    }

    /// <summary>
    /// Whole days since the sign time, rounded down, so 10.5 days gives 10. A missing or
    /// unparseable sign time uses the current time and gives 0.
    /// </summary>
    public int GetSignedDay() {
        DateTime startSigntime;
        try {
            startSigntime = DateTime.Parse(GetPackageSignTime());
        }
        catch {
            startSigntime = DateTime.Now;
        }
        var endSignTime = DateTime.Now;
        var subTime = endSignTime.Subtract(startSigntime).Days;
        return subTime;
    }

    /// <summary>
    /// 是否使用新的安装专用ui
    /// 1.bt标记
    /// 2.安装时间小于半周
    /// </summary>
    /// <returns><c>true</c> if this instance is use validate truc; otherwise, <c>false</c>.</returns>
    public bool UseValidateUI() {
        // On devices the fallback is the opposite of the lottery rule: 7 days or fewer gives true.
        // The "ShowBtUI" server parameter is consulted with that fallback.
        if (Application.isEditor)
            return useValidateUI;

        return ServerData.GetBoolParam("ShowBtUI", GetSignedDay() <= 7);
    }
    public bool UseValidateUIAtLoading()
    {
        // The payment SDK's new-UI flag forces true before the sign-day rule is checked.
        if(PaymentManager.instance.paymentSdk.IsUseNewUISystem)
        {
            return true;
        }
        return UseValidateUI();
    }
    #region 竞技场接口

    private CallBack_Void_S onGotCompetitionDataResult;
    /// <summary>
    /// Only the Windows editor uses HTTP. Other platforms need the Java handle, so a macOS editor
    /// sends nothing and never calls back.
    /// </summary>
    public void GetCompetitionData(CallBack_Void_S callback) {
        onGotCompetitionDataResult = callback;
        if (Application.platform == RuntimePlatform.WindowsEditor) {
            StartCoroutine(TestGetCompetitionData());
        }else if (mJavaClass != null) {
            mJavaClass.CallStatic("getJingJiConfigT", "OnGotCompetitionData");
        }
    }

    IEnumerator TestGetCompetitionData() {
        WWWForm param = GetBaseTestParam();
        WWW result = new WWW("http://users.example:8100/activity/getJingjiConfig", param);
        yield return result;
        OnGotCompetitionData(result.text);
    }

    /// <summary>
    /// Passes the raw answer unparsed to the caller.
    /// </summary>
    private void OnGotCompetitionData(string data) {
        Debug.Log("OnGotCompetitionData" + data);
        if (onGotCompetitionDataResult != null) {
            onGotCompetitionDataResult(data);
        }
    }

    #region 提交竞技场结果

    private CallBack_Void_B onCommitCompetitionResult;
    /// <summary>
    /// Devices send a JSON object with win as 1/0, the fight score, the opponent uid, the
    /// competition coin count and the run distance truncated to an int. The editor keeps the values
    /// in fields for its coroutine.
    /// </summary>
    public void CommitCompetitionResult(bool isWin, int fightScore, int fightUserId, CallBack_Void_B result) {
        onCommitCompetitionResult = result;
        if (Application.platform == RuntimePlatform.WindowsEditor) {
            tempTestIsWin = isWin;
            tempTesFightScore = fightScore;
            tempTesFightUseId = fightUserId;
            StartCoroutine(TestCommitComPetitionResult());
        }
        else if (mJavaClass != null) {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param["result"] = isWin ? 1 : 0;
            param["fightScore"] = fightScore;
            param["fightUid"] = fightUserId;
            param["coin"] = GameDataManager.getVali(G_DataType.COMPETITION_COIN, false);
            param["distance"] = (int)DynamicData.RunDistance;
            mJavaClass.CallStatic("addJingJiScoreT",Json.Serialize(param), "OnGotCompetitionResult");

        }
    }

    /// <summary>
    /// Hold the last CommitCompetitionResult values for the editor coroutine.
    /// </summary>
    private bool tempTestIsWin;
    private int tempTesFightScore;
    private int tempTesFightUseId;
    /// <summary>
    /// DES encryption with the same ASCII key bytes used as both Key and IV, returned as Base64.
    /// sKey must be exactly 8 characters or the Key setter throws. The input is encoded with
    /// Encoding.Default, so the bytes depend on the platform's default encoding.
    /// </summary>
    public string Encrypt(string pToEncrypt, string sKey)
    {
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        byte[] inputByteArray = System.Text.Encoding.Default.GetBytes(pToEncrypt);
        des.Key = System.Text.Encoding.ASCII.GetBytes(sKey);
        des.IV = System.Text.Encoding.ASCII.GetBytes(sKey);
        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
        cs.Write(inputByteArray, 0, inputByteArray.Length);
        cs.FlushFinalBlock();

        byte[] b = ms.ToArray();  
    return Convert.ToBase64String(b, 0,b.Length);
    }
    /// <summary>
    /// Builds the same fields as the device path, serializes them into the form's "data" field, and
    /// feeds the reply to OnGotCompetitionResult.
    /// </summary>
    IEnumerator TestCommitComPetitionResult() {
        WWWForm param = GetBaseTestParam();
        Dictionary<string, object> tempParam = new Dictionary<string, object>();
        tempParam["result"] = tempTestIsWin ? 1 : 0;
        tempParam["fightScore"] = "/G5G6NW8apPbem+4FnV1JX3HBP0mA3EKhQLcCIpqjAxYV0SQi/eos4ks+3XtgU1MZYRk0j8AW2Q=";
        tempParam["fightUid"] = tempTesFightUseId;
        tempParam["coin"] = GameDataManager.getVali(G_DataType.COMPETITION_COIN, false);
        tempParam["distance"] = (int)DynamicData.RunDistance;
        param.AddField("data", Json.Serialize(tempParam));
        WWW result = new WWW("http://users.example:8100/activity/addJingjiScore", param);
        yield return result;
        OnGotCompetitionResult(result.text);
		yield return null;
    }
    /// <summary>
    /// A positive "status" reports true; a missing or non-positive status, or text that is not a
    /// JSON object, reports false.
    /// </summary>
    private void OnGotCompetitionResult(string data) {
        Debug.Log("OnGotCompetitionResult:" + data);
        var jsonData = Json.Deserialize(data) as Dictionary<string, object>;
        if (jsonData != null && jsonData.ContainsKey("status")) {
            var status = int.Parse(jsonData["status"].ToString());
            if (status > 0) {
                if(onCommitCompetitionResult != null) {
                    onCommitCompetitionResult(true);
                }
                return;
            }
        }
        if (onCommitCompetitionResult != null) {
            onCommitCompetitionResult(false);
        }
    }
    #endregion

    #region 获取竞技场列表数据

    private CallBack_Void_S OnGotCompetitionListDataResult;
    /// <summary>
    /// limit defaults to 20 and is sent to the Java side as text.
    /// </summary>
    public void GetCompetitionListData(CallBack_Void_S result, int limit = 20) {
        OnGotCompetitionListDataResult = result;
        if (Application.platform == RuntimePlatform.WindowsEditor) {
            StartCoroutine(TestGetCompetitionListData(limit));
        }
        else if (mJavaClass != null) {
            // The handler name string must match the private method below exactly, spelling
            // included, or the reply has nowhere to go.
            mJavaClass.CallStatic("getJingJiRankT", limit + "", "OnGotCompeittionListData");
        }
    }

    IEnumerator TestGetCompetitionListData(int limit) {
        WWWForm param = GetBaseTestParam();
        param.AddField("limit", limit);
        WWW result = new WWW("http://users.example:8100/activity/getJingjiRank", param);
        yield return result;
        OnGotCompeittionListData(result.text);
    }

    private void OnGotCompeittionListData(string data) {
        Debug.Log("OnGotCompeittionListData==" + data);
        if (OnGotCompetitionListDataResult != null) {
            OnGotCompetitionListDataResult(data);
        }
    }
    #endregion

    #region 领取竞技场奖励

    private CallBack_Void_S OnCollectionCompetitionRewardResult;
    public void CollectionCompetitionReward(CallBack_Void_S result) {
        OnCollectionCompetitionRewardResult = result;
        if (Application.platform == RuntimePlatform.WindowsEditor) {
            StartCoroutine(TestCollectionCompetitionReward());
        }
        else if (mJavaClass != null) {
            mJavaClass.CallStatic("getJingJiRewardT", "OnGotCollectionCompetitionRewardResult");
        }
    }

    IEnumerator TestCollectionCompetitionReward() {
        WWWForm param = GetBaseTestParam();
        WWW result = new WWW("http://users.example:8100/activity/getJingjiReward", param);
        yield return result;
        OnGotCollectionCompetitionRewardResult(result.text);
    }

    /// <summary>
    /// Passes the re-serialized "data" value on. When "status" is present without "data", it shows
    /// a failure tip and passes "". A reply without "status" also yields "".
    /// </summary>
    private void OnGotCollectionCompetitionRewardResult(string data) {
        Debug.Log("OnGotCollectionCompetitionRewardResult====" + data);
        string result = "";
        var jsonDta = Json.Deserialize(data) as Dictionary<string, object>;
        if (jsonDta != null && jsonDta.ContainsKey("status")) {
            var status = int.Parse(jsonDta["status"].ToString());
            if (jsonDta.ContainsKey("data")) {
                result = Json.Serialize(jsonDta["data"]);
            }
            else {
                AldeniaManager.instance.mUIInf.ShowAlertTip("领取失败");
                result = "";
            }
        }
        if (OnCollectionCompetitionRewardResult != null) {
            OnCollectionCompetitionRewardResult(result);
        }
    }

    #endregion

    #endregion

    #endregion

    #region 老数据包接口

    /// <summary>
    /// Pushes the player stats to the Java side before asking for the ad page; step logs 11 and 12
    /// bracket the call.
    /// </summary>
    public void showInitAd() {
        SetParamJson();
        DevieceLogManager.instance.sendStepLog(11);
        CallMethod("getAdPage");
        DevieceLogManager.instance.sendStepLog(12);
    }

    /// <summary>
    /// Pushes five values through separate Java setters; "score" here is the best distance and the
    /// payments are truncated to ints. Without the Java handle every call does nothing.
    /// </summary>
    private void SetParamJson() {
        int score = RankManager.instance.highestDistance;
        int dayCharge = (int)PaymentManager.instance.getChargePriceCountForToday();
        int totalCharge = (int)PaymentManager.instance.getChargeCount();
        int level = ItemManager.instance.GetItem(ItemID.MAX_STORY_ID).Count;
        string dropData = ItemManager.instance.GetItemDataString();
        CallMethod("setPlayerScore", score);
        CallMethod("setPlayerDayCharge", dayCharge);
        CallMethod("setPlayerTotalPrice", totalCharge);
        CallMethod("setPlayerLevel", level);
        CallMethod("setPlayerDropCount", dropData);
    }

    /// <summary>
    /// Sets the player data first and then opens the page, since the page is shown with the data
    /// already set.
    /// </summary>
    public void ShowWebPage(string data, string id) {
        CallMethod("setPlayerData", data);
        CallMethod("showWebPage", id);

    }

    /// <summary>
    /// Offline shows a notice. The Windows editor opens the rank page in a browser with the app id,
    /// the test uid and the stored channel id. Other platforms push stats and open the web page,
    /// using linkType as the page id.
    /// </summary>
    public void openOldRank(string data = "", string linkType = "normal") {
        if (!IsHaveInternet)
        {
            AldeniaManager.instance.mUIInf.showNotePanel(NOTE_FROM.OPEN_RANK, NOTE_REASON.NO_NET, "");
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor) {
            string url = "http://games.example:8100/bear/index.php?m=Top";
            url += "&appid=" + GameDataManager.getVali(G_DataType.APP_ID, false);
            url += "&uid=" + testUID;
            url += "&channel_id=" + GameDataManager.getValstr(G_DataType.CHANNEL_ID, false);
            Application.OpenURL(url);
        }
        else {
            SetParamJson();
            ShowWebPage(data, linkType);
        }
    }

    /// <summary>
    /// Sends the item data string to the Java goods page; nothing happens without the handle.
    /// </summary>
    public void myGoods() {
        if (mJavaClass != null) {
            mJavaClass.CallStatic("myGoodsT", ItemManager.instance.GetItemDataString(), "");
        }
    }

    /// <summary>
    /// Synchronous Java call; 0 without the handle.
    /// </summary>
    public int getUnReadMailNum()
    {
        if (mJavaClass != null)
        {
            return mJavaClass.CallStatic<int>("getNeverReadMailNum");
        }
        else
            return 0;
    }

    /// <summary>
    /// One static event object is reused for every dispatch and its count is overwritten first, so
    /// listeners that keep the object see later counts.
    /// </summary>
    static OnMailCountChangeEvent mMailCountEvent = new OnMailCountChangeEvent(-1);
    public void GetNeverReadMailNum() {
        mMailCountEvent.curCount = getUnReadMailNum();
        GameEventDispatcher.dispatcherEvent("OnMailCountChangeEvent",mMailCountEvent);
    }

    /// <summary>
    /// Pushes stats and then asks for the mail page; linkType is not passed on.
    /// </summary>
    public void showMailDialogT(string linkType = "normal") {
        SetParamJson();
        CallMethod("getMailPage");
    }

    /// <summary>
    /// Same as giveUserReward; name used by the Java side.
    /// </summary>
    public void addUserItem(string data) {
        giveUserReward(data);
    }

    /// <summary>
    /// Entry point for a local logo image path, from the Java side or TestActivityIconPath.
    /// </summary>
    public void activityIconPath(string imgPath) {
        StartCoroutine(LoadImg(imgPath));
    }

    /// <summary>
    /// Does nothing if the file is missing, not even the callback. Otherwise it reads the file in
    /// 50 KB chunks and decodes it into a new texture. On any exception the texture is dropped and
    /// the file deleted, so a corrupt image is not reloaded.
    /// </summary>
    IEnumerator LoadImg(string imgPath) {
        if (File.Exists(imgPath)) {
            FileStream fs = null;
            MemoryStream mstream = null;
            // LoadImage resizes this 4x4 texture to the image's real size.
            mTexLogoRes = new Texture2D(4, 4);
            try {
                fs = File.Open(imgPath, FileMode.Open);
                mstream = new MemoryStream();
                int len = -1;
                int size = 1024 * 50;
                byte[] buffer = new byte[size];
                while ((len = fs.Read(buffer, 0, size)) > 0) {
                    mstream.Write(buffer, 0, len);
                }
                mstream.Flush();
                mTexLogoRes.LoadImage(mstream.GetBuffer());
            }
            catch {
                mTexLogoRes = null;
                File.Delete(imgPath);
            }
            finally {
                if(mstream != null) {
                    mstream.Close();
                }

                if(fs != null) {
                    fs.Close();
                }
            }
            if(mTexLogoRes != null && texActLogo != null) {
                texActLogo.mainTexture = mTexLogoRes;
                if(isAutoFitActLogo) {
                    texActLogo.MakePixelPerfect();
                }
            }
            // The callback learns whether a usable texture now exists.
            if (OnActLogoLoadResult != null) {
                OnActLogoLoadResult(mTexLogoRes != null);
            }
        }
        yield return 1;

    }

    /// <summary>
    /// 显示活动
    /// </summary>
    public bool showActivityPage(bool autoAlertTip = true) {
        // Without the Java handle the result stays true and no tip is shown. A false answer from
        // the Java side shows a tip chosen by connectivity, unless autoAlertTip is false.
        var resultFlag = true;
        SetParamJson();
        if (mJavaClass != null) {
            resultFlag = mJavaClass.CallStatic<bool>("getActivityPage");
        }

        if (!resultFlag && autoAlertTip) {
            if (IsHaveInternet) {
                AldeniaManager.instance.mUIInf.ShowAlertTip("活动暂未开启，敬请期待");
            } else {
                AldeniaManager.instance.mUIInf.ShowAlertTip("数据异常，请检查你的网络");
            }
        }
        return resultFlag;
    }

    /// <summary>
    /// These overloads do nothing without the Java handle, so callers such as SetParamJson can run
    /// unchanged in the editor.
    /// </summary>
    private void CallMethod(string method) {
        if (mJavaClass != null) {
            mJavaClass.CallStatic(method);
        }
    }

    private void CallMethod(string method, string param) {
        if (mJavaClass != null) {
            mJavaClass.CallStatic(method, param);
        }
    }

    private void CallMethod(string method, int param) {
        if (mJavaClass != null) {
            mJavaClass.CallStatic(method, param);
        }
    }

    private void CallMethod(string method, float param) {
        if (mJavaClass != null) {
            mJavaClass.CallStatic(method, param);
        }
    }

    /// <summary>
    /// 是否可以发送实物奖励
    /// </summary>
    /// <param name="type"></param>
    /// <param name="onResult"></param>
    private CallBack_Void_B _canGiveRewardResult;

    /// <summary>
    /// The Windows editor uses HTTP. Every other platform goes to the Java branch, where the type
    /// is sent as text; without the handle no callback is ever made.
    /// </summary>
    public void GetCanGiveReward(int type, CallBack_Void_B onResult) {
        _canGiveRewardResult = onResult;
        if (Application.platform == RuntimePlatform.WindowsEditor) {
            StartCoroutine(TestCanGiveReward(type));
        }
        else {
            if (mJavaClass != null) {
                mJavaClass.CallStatic("addRewardsT", type + "", "OnGetCanGiveRewardResult");
            }
        }
    }

    /// <summary>
    /// A reply object is always delivered, so the else branch is reached only if construction
    /// yielded null.
    /// </summary>
    IEnumerator TestCanGiveReward(int type) {
        WWWForm param = GetBaseTestParam();
        param.AddField("data", ItemManager.instance.GetItemDataString());
        param.AddField("type", type);
        WWW result = new WWW("http://users.example:8100/bigbear/addRewards?", param);
        yield return result;
        if (result != null) {
            OnGetCanGiveRewardResult(result.text);
        }
        else {
            OnGetCanGiveRewardResult("");
        }
    }

    #region 实物奖励专用方法


    /// <summary>
    /// True only when both "status" and "data" are 1; both start at 0. Empty text, other values or
    /// parse errors give false.
    /// </summary>
    private void OnGetCanGiveRewardResult(string dataStr) {
        Debug.Log("OnGetCanGiveRewardResult : " + dataStr);

        try {
            if (string.IsNullOrEmpty(dataStr)) {
                if (_canGiveRewardResult != null) {
                    _canGiveRewardResult(false);
                }
                return;
            }

            var jsonData = Json.Deserialize(dataStr) as Dictionary<string, object>;

            int status = 0;
            int data = 0;
            if (jsonData != null) {
                if (jsonData.ContainsKey("status")) {
                    status = int.Parse(jsonData["status"].ToString());
                }
                if (jsonData.ContainsKey("data")) {
                    data = int.Parse(jsonData["data"].ToString());
                }
            }

            if (_canGiveRewardResult != null) {
                if (data == 1 && status == 1) {
                    _canGiveRewardResult(true);
                }
                else {
                    _canGiveRewardResult(false);
                }
            }
        }
        catch (Exception e) {
            Debug.LogError("解析客户端是否可以发送实物奖励时发生错误 ： " + e.Message);
            if (_canGiveRewardResult != null) {
                _canGiveRewardResult(false);
            }
        }
    }

    /// <summary>
    /// Drops the callback so a late answer is ignored; the request itself is not cancelled.
    /// </summary>
    public void CancelGetCanGiveReward() {
        _canGiveRewardResult = null;
    }

    /// <summary>
    /// 显示老数据抽奖页面
    /// </summary>
    public void ShowLotteryPage() {
        // Opens the page with the current asteroid and coin counts.
        if (mJavaClass != null) {
            mJavaClass.CallStatic("showLotteryPage", ItemManager.instance.GetItem(ItemID.ASTEROID).Count, ItemManager.instance.GetItem(ItemID.COIN).Count);
        }
    }

    /// <summary>
    /// Same payment flow as discount, but the lottery page is reopened after every result, success
    /// or not.
    /// </summary>
    private void discountForLottery(string data) {
        DealDiscount(data, (result, param1, param2) => {
            OnPayResult(result, param1, param2);
            ShowLotteryPage();
        });

    }
    #endregion

    /// <summary>
    /// One callback per method key. A later call with the same key replaces it, and entries are
    /// never removed, so each stays ready for further answers.
    /// </summary>
    private Dictionary<string, CallBack_Void_S> callbacks = new Dictionary<string, CallBack_Void_S>();
    /// <summary>
    /// The parameters go to the Java side as JSON text, or "" when null; off Android nothing is
    /// sent and only the editor logs the call.
    /// </summary>
    public void CallCommonMethod(string methodKey, Dictionary<string, string> param, CallBack_Void_S callback) {
        callbacks[methodKey] = callback;
        string methodParam = "";
        if (param != null) {
            methodParam = Json.Serialize(param);
        }
        if (Application.isEditor) {
            Debug.Log("调用SDK方法 :" + methodKey + "(" + methodParam + ")");
        }
        if (mJavaClass != null) {
            mJavaClass.CallStatic("commonMethodT", methodKey, methodParam, "CallCommonMethodCallback");
        }
    }

    /// <summary>
    /// The reply must be JSON with a "name" that equals the original methodKey. The whole raw
    /// reply, not just the parsed part, is passed to that callback. Unknown names and parse errors
    /// are ignored.
    /// </summary>
    private void CallCommonMethodCallback(string param) {
        if (param == null || string.IsNullOrEmpty(param))
            return;
        try {
            var data = Json.Deserialize(param) as Dictionary<string, object>;
            if (data != null && data.ContainsKey("name")) {
                var name = data["name"].ToString();
                if (callbacks.ContainsKey(name)) {
                    if (callbacks[name] != null) {
                        callbacks[name](param);
                    }
                }
            }
        }
        catch {
            
        }
    }

    /// <summary>
    /// Passes the VIP level to the Java chat room; nothing happens without the handle.
    /// </summary>
    public void OpenOnlineChatRoom(int vipLevel) {
        if (mJavaClass != null) {
            mJavaClass.CallStatic("onlineChatRoom", vipLevel);
        }
    }

    /// <summary>
    /// Non-Android platforms always report that sharing is possible; Android asks the Java share
    /// class with the current activity.
    /// </summary>
    public bool IsCanShareWX()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass wxApiClass = new AndroidJavaClass("com.dorteza.wxsdk.api.WXApi");
            if (wxApiClass == null)
                return false;
            using (AndroidJavaClass jcActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject joActivity = jcActivity.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    return wxApiClass.CallStatic<bool>("checkWXShare", joActivity);
                }
            }
        }
        return true;
    }

    #region 排行榜流程修改接口
    /// <summary>
    /// 显示SDK排行榜界面
    /// </summary>
    /// <param name="type">排行榜类型，0是玩家处于或者接近的排行榜，1是全部的排行榜，2是处于排行榜的排行榜</param>
    public void ShowSDKRank(string type = "0")
    {
        // The editor only logs, because mJavaClass is null there and the Java call below is
        // skipped.
        if (Application.isEditor)
        {
            Debug.Log("该排行榜需要在手机上可见！");
        }
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("getRankPage", type);
        }
    }
    #endregion
    #region 新签到系统接口
    /// <summary>
    /// 显示签到系统
    /// </summary>
    public void ShowSignPage()
    {
        // Same pattern: an editor log, and a Java call only when the handle exists.
        if (Application.isEditor)
        {
            Debug.Log("需要在手机上可见！");
        }
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("getSignPage");
        }
    }
    #endregion

    #region 渠道登录
    /// <summary>
    /// 渠道登录，暂支持乐视
    /// </summary>
    private static event Action<bool> _onChannelLoginListener;
    /// <summary>
    /// Static event, so subscribers stay attached across scenes and component instances until
    /// removed.
    /// </summary>
    public static event Action<bool> OnChannelLoginListener {
        add { _onChannelLoginListener += value; }
        remove { _onChannelLoginListener -= value; }
    }

    /// <summary>
    /// Only "1" reports success; any other text, including non-numeric text, reports failure.
    /// </summary>
    private void LeShiLoginStatus(string status) {
        int isSuccess = 0;
        int.TryParse(status, out isSuccess);
        if (isSuccess == 1) {
            OnChannelLoginResult(true);
        }
        else {
            OnChannelLoginResult(false);
        }
    }

    /// <summary>
    /// Handler with no payload; its call always means success.
    /// </summary>
    private void LoginQHSuccess() {
        OnChannelLoginResult(true);
    }

    /// <summary>
    /// Passes the outcome to all current subscribers; with none, the result is dropped.
    /// </summary>
    private void OnChannelLoginResult(bool isLoginSuccess) {
        if (_onChannelLoginListener != null) {
            _onChannelLoginListener(isLoginSuccess);
        }
    }
    #endregion

    #endregion
}
