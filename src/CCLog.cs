using UnityEngine;

public static class CCLog
{
    /// <summary>
    /// A short message for the player, shown for pSeconds.
    /// </summary>
    public static void ShowPopMsg(string pMsg, float pSeconds)
    {
        Debug.Log(string.Format("[Message {0:0.#}s] {1}", pSeconds, pMsg));
    }
}
