// Stand-in for the channel's Java SDK class com.dorteza.gamecenter.sdk.offline.api.SdkAPI (with its server): answers
// plainly, replies to the Unity object "AldeniaSDK" on a later frame as UnitySendMessage does. Billing answers unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using UnityEngine;

namespace AndroidSdk
{
    public class SdkAPI : IAndroidJavaStandIn
    {
        public const string JavaClass = "com.dorteza.gamecenter.sdk.offline.api.SdkAPI";
        public const string UnityObject = "AldeniaSDK";
        const string DefaultPackageList = "{\"status\":1,\"dropList\":{\"rate1\":[[30,50,10,10,2,30],[30,50,10,10,2,30],[30,50,10,10,2,30]],"
            + "\"rate2\":[[20,40,20,15,5,20],[20,40,20,15,5,20],[20,40,20,15,5,20]],\"rate3\":[[10,30,30,20,10,10],[10,30,30,20,10,10],[10,30,30,20,10,10]],"
            + "\"level\":[1000,2500,4000],\"items\":[\"2_100\",\"1_5\",\"4_10\",\"71_1\",\"72_1\",\"1040_2\"]},\"probability\":[40,30,15,10,5],"
            + "\"param\":{\"deviceLog\":\"1\",\"appLog\":\"1\",\"adPages\":\"1_2\",\"configVerV2\":\"1\",\"ShowCjGifts\":\"1\",\"ToyCardRate\":\"29_3000,30_0\"},\"charge\":[1,30],"
            + "\"cardMinDis\":\"500\",\"cardMaxDis\":\"1500\",\"randomCardNum\":\"3\",\"petDistance\":\"1000\",\"showResurrectCloseBtn\":\"1\"}";
        static readonly (string name, int score)[] others = { ("小明", 8000), ("小红", 5000), ("小刚", 2000) };

        // The server's side of the player; Install() puts every value back. Tests may change them after Install().
        public static bool Pays;                                // billing answers "<chargeId>_1" only while a test sets this
        public static string ChannelId, Uid, NickName, PackageList;
        public static int MailCount, BestScore, Wins, Losses;
        public static Dictionary<string, string> ConfigFiles;   // config name → JSON table, served by commonMethodT("configUpdate")
        public static Dictionary<string, object> PlayerData;    // what setPlayer* told the SDK
        public static Dictionary<string, bool> ChargeValidations; // orderId → the game's answer to an IsCanDoCharge push

        // The host calls this before the SDK object wakes. Setting: SDK_CHANNEL_ID (default "0000000", no operator).
        public static void Install()
        {
            string channel = Environment.GetEnvironmentVariable("SDK_CHANNEL_ID");
            ChannelId = string.IsNullOrEmpty(channel) ? "0000000" : channel;
            Pays = false;
            Uid = "10001";
            NickName = "玩家10001";
            PackageList = DefaultPackageList;
            MailCount = 2;
            BestScore = Wins = Losses = 0;
            ConfigFiles = new Dictionary<string, string>();
            PlayerData = new Dictionary<string, object>();
            ChargeValidations = new Dictionary<string, bool>();
            AndroidJavaClass.Register(JavaClass, new SdkAPI());
            AndroidJavaClass.Register(WXApi.JavaClass, new WXApi());
            AndroidJavaClass.Register(UnityPlayer.JavaClass, new UnityPlayer());
        }

        // What the Java side sends on its own (discount, giveUserReward, LoginQHSuccess...); only tests drive these.
        public static void Push(string method, string payload)
        {
            Engine.SendMessageLater(UnityObject, method, payload ?? "");
        }

        // What the SDK learns from its server (the unread mail count) comes back a round trip later.
        const float RoundTrip = 2f;
        static void PushAfterRoundTrip(string method, string payload)
        {
            float at = Time.time + RoundTrip;
            Action wait = null;
            wait = () => { if (Time.time < at) Engine.NextFrame(wait); else Push(method, payload); };
            Engine.NextFrame(wait);
        }

        static void Reply(object[] a, object json) { Push((string)a[a.Length - 1], json as string ?? Json.Serialize(json)); }

        static Dictionary<string, object> Obj(params object[] kv)
        {
            var d = new Dictionary<string, object>();
            for (int i = 0; i < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
            return d;
        }

        // The players by score, best first; the player is in it once it has a score.
        static List<Dictionary<string, object>> Ranking(int limit)
        {
            var all = others.ToList();
            if (BestScore > 0) all.Add((NickName, BestScore));
            return all.OrderByDescending(p => p.score).Take(limit).Select((p, i) => Obj("rank", i + 1, "nickname", p.name, "score", p.score)).ToList();
        }

        // 1 to 12 letters (CJK included), digits or '_'; anything else is refused as a sensitive name.
        static bool ValidName(string name) => !string.IsNullOrEmpty(name) && name.Length <= 12 && name.All(c => char.IsLetterOrDigit(c) || c == '_');

        public object Call(string method, object[] a)
        {
            Debug.Log("SdkAPI." + method + "(" + string.Join(", ", a) + ")");
            switch (method)
            {
                case "initAPIT": Push("onGotUid", Uid); PushAfterRoundTrip("GetNeverReadMailNum", ""); return null;
                case "getUid": return Uid;
                case "getChannelId": return ChannelId;
                case "getNickNameT": return NickName;
                case "isHaveInternet": return true;
                case "isUseNewUISystem": return false;
                case "getLogInitT": Reply(a, "{\"status\":1,\"data\":[1,1,1,1,1,1,1]}"); return null;
                case "getPacksListT": Reply(a, PackageList); return null;
                case "payT": Engine.SendMessageLater((string)a[0], (string)a[1], a[2] + "_" + (Pays ? "1" : "0")); return null;
                case "addRankDataT":
                    var entry = Json.Deserialize((string)a[0]) as Dictionary<string, object>;
                    if (entry != null && entry.ContainsKey("score")) BestScore = Math.Max(BestScore, Convert.ToInt32(entry["score"]));
                    return null;
                case "getAddRankT":
                    Reply(a, Obj("myrank", BestScore > 0 ? 1 + others.Count(p => p.score > BestScore) : 0, "mybest", BestScore, "mylist", Ranking(10), "rankmoney", ""));
                    return null;
                case "getRateT":
                    int score = int.Parse((string)a[0]);
                    Reply(a, others.Count(p => p.score < score) * 100 / others.Length + "%_" + (1 + others.Count(p => p.score > score)));
                    return null;
                case "updateUserT":
                    bool ok = ValidName((string)a[0]);
                    if (ok) NickName = (string)a[0];
                    Reply(a, Obj("status", ok ? 1 : 0));
                    return null;
                case "getNeverReadMailNum": return MailCount;
                case "getMailPage": MailCount = 0; Push("GetNeverReadMailNum", ""); return null;
                case "getActivityPage": return true;
                case "activityConfig": Reply(a, Obj("status", 1, "data", new List<object> { Obj("id", 1, "name", "幸运转盘", "open", 1) })); return null;
                // No spin without a charge today; physical rewards and the puzzle's prize are never due; CD keys are all invalid.
                case "luckyWheelResult": Reply(a, Obj("status", 0)); return null;
                case "isSendShiWuT":
                case "addRewardsT": Reply(a, Obj("status", 1, "data", 0)); return null;
                case "getPuzzlePiecesT": Reply(a, Obj("state", 1, "data", 0)); return null;
                case "getCDKeyT": Reply(a, string.IsNullOrEmpty((string)a[0]) ? "" : Json.Serialize(Obj("status", 0))); return null;
                case "getJingJiConfigT":
                    Reply(a, Obj("status", 1, "data", Obj("rivals", others.Select((p, i) => Obj("uid", 20001 + i, "nickname", p.name, "fightScore", p.score)).ToList())));
                    return null;
                case "addJingJiScoreT":
                    var result = Json.Deserialize((string)a[0]) as Dictionary<string, object>;
                    if (result != null && Convert.ToInt32(result["result"]) == 1) Wins++; else Losses++;
                    Reply(a, Obj("status", 1, "data", Obj("win", Wins, "lose", Losses)));
                    return null;
                case "getJingJiRankT": Reply(a, Obj("status", 1, "data", Ranking(int.Parse((string)a[0])))); return null;
                case "getJingJiRewardT": Reply(a, Obj("status", 0)); return null;
                case "commonMethodT":
                    var reply = Obj("name", a[0], "status", 1);
                    if ((string)a[0] == "configUpdate") reply["files"] = ConfigFiles.ToDictionary(f => f.Key, f => Json.Deserialize(f.Value));
                    Reply(a, reply);
                    return null;
                case "canDoChargeResultT": ChargeValidations[(string)a[0]] = (bool)a[1]; return null;
                case "setPlayerScore": case "setPlayerDayCharge": case "setPlayerTotalPrice": case "setPlayerLevel":
                case "setPlayerDropCount": case "setPlayerData":
                    PlayerData[method.Substring(9)] = a[0];
                    return null;
                // Pages the SDK shows over the game; nothing comes back from them.
                case "openCenter": case "showKefu": case "closeCurrentDialog": case "getAdPage": case "showWebPage": case "myGoodsT":
                case "showLotteryPage": case "onlineChatRoom": case "getRankPage": case "getSignPage": case "showInitAdByPositionT":
                    return null;
                default: throw new AndroidJavaException("java.lang.NoSuchMethodError: " + JavaClass + "." + method);
            }
        }

        public object GetStatic(string field) { throw new AndroidJavaException("java.lang.NoSuchFieldError: " + field); }
    }
}
