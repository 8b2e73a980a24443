/*
 * Animation-event receiver that plays a sound by key or loads a prefab at the world origin, and
 * ignores null or empty arguments.
 */
using UnityEngine;

public class AnimatorSoundEvent : MonoBehaviour
{
    public void PlaySound(string pSoundKey)
    {
        if (!string.IsNullOrEmpty(pSoundKey))
            CCSound.Play(pSoundKey);
    }

    public void LoadPrefab(string pPrefabName)
    {
        if (!string.IsNullOrEmpty(pPrefabName))
            CCLoad.LoadGameObject(pPrefabName, Vector3.zero);
    }
}
