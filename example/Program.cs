using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the engine's part for AdsManager, then performs its arguments in order as the game's
/// scripts would: "field=value" sets an inspector field, "Method args" calls a public method of
/// AdsManager.Instance, "Type.Method args" calls a public static method of a stand-in type.
/// Steps before the first AdsManager call are setup, done before the engine's messages are sent.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        var gameObject = new GameObject("AdsManager");
        var manager = gameObject.AddComponent<AdsManager>();
        manager.appkey = "sample-appodeal-key";
        manager.AppID = "sample-chartboost-id";
        manager.AppSignature = "sample-chartboost-signature";
        manager.base64Key = "sample-base64-key";
        var started = false;

        foreach (var step in args)
        {
            var field = step.Split('=');
            if (field.Length == 2)
            {
                typeof(AdsManager).GetField(field[0]).SetValue(manager, field[1]);
                continue;
            }
            var words = step.Split(' ');
            var name = words[0].Split('.');
            var type = typeof(AdsManager);
            object target = null;
            if (name.Length == 2)
            {
                type = typeof(PlayerPrefs).Assembly.GetTypes().First(t => t.Name == name[0]);
            }
            else
            {
                started = started || Start(gameObject);
                target = AdsManager.Instance;
            }
            var method = type.GetMethods().First(m => m.Name == name.Last() && m.IsStatic == (target == null) && m.GetParameters().Length == words.Length - 1);
            var values = method.GetParameters().Select((parameter, i) => Convert.ChangeType(words[i + 1], parameter.ParameterType)).ToArray();
            var result = method.Invoke(target, values);
            if (method.ReturnType != typeof(void))
            {
                Console.WriteLine(step + " -> " + result);
            }
        }
        if (!started)
        {
            Start(gameObject);
        }
    }

    /// <summary>
    /// Sends the engine's messages, then subscribes to the manager's callbacks as the game's
    /// scripts would.
    /// </summary>
    private static bool Start(GameObject gameObject)
    {
        gameObject.SendMessage("Awake");
        gameObject.SendMessage("OnEnable");
        gameObject.SendMessage("Start");
        AdsManager.Instance.OnRewardedVideoCallBack += (reward, rewardType) => Console.WriteLine("OnRewardedVideoCallBack: " + reward + " " + rewardType);
        AdsManager.Instance.OnPurchaseSucceedCallBack += sku => Console.WriteLine("OnPurchaseSucceedCallBack: " + sku);
        return true;
    }
}
