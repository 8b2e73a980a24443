using UnityEngine;

public class AnimatorSoundEvent : MonoBehaviour
{
    /// <summary>
    /// Null or empty names are ignored, so an event with no string does nothing.
    /// </summary>
    public void PlaySound(string pStr)
    {
        if (!string.IsNullOrEmpty(pStr))
            CCSound.Play(pStr);
    }

    public void LoadPrefab(string pStr)
    {
        if (!string.IsNullOrEmpty(pStr))
            CCLoad.LoadGameObject(pStr, Vector3.zero);
    }
}
