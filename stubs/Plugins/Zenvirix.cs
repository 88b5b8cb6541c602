// Stand-ins for the ad and billing plug-in, a service these machines cannot reach: the bindings log
// and keep each message; billing answers unpaid, so no purchase ever comes back from it.
using System.Collections.Generic;
using UnityEngine;

public static class ZenvirixCMSBinding
{
    // Host side: the messages sent, in order.
    public static readonly List<string> messages = new List<string>();
    public static void sendMessage(string message) { messages.Add(message); Debug.Log("ZenvirixCMSBinding: " + message); }
}

public static class ZenvirixInAppBinding
{
    // Host side: the products asked for, in order.
    public static readonly List<string> messages = new List<string>();
    public static void sendMessage(string product) { messages.Add(product); Debug.Log("ZenvirixInAppBinding: " + product + " (unpaid)"); }
}

// The plug-in's native-ad view: a blank ad, loaded once it has started.
public class NativeAdTest : MonoBehaviour
{
    public bool isLoaded;
    public bool isDirty;
    void Start() { isLoaded = true; }
    public void ParentChange() { Debug.Log("NativeAdTest.ParentChange " + name); }
    // A list sends these to each of its items, the ads among them; a blank ad has nothing to change.
    public void OnLanguageChange() { }
    public void RefreshUnlockItemData() { }
}
