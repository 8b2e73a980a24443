using UnityEngine;

/// <summary>
/// Draws the eye to a next button that has just shown: a pulse and its child effects.
/// </summary>
public class NextButtonShowControl : MonoBehaviour
{
    public void playEffect(bool playAnim, bool playParticle)
    {
        if (playAnim)
        {
            LeanTween.cancel(gameObject);
            transform.localScale = Vector3.one;
            LeanTween.scale(gameObject, Vector3.one * 1.1f, 0.5f).setLoopPingPong();
        }
        if (playParticle)
        {
            foreach (ParticleSystem tEffect in GetComponentsInChildren<ParticleSystem>(true))
            {
                tEffect.gameObject.SetActive(true);
                tEffect.Play();
            }
        }
    }
}
