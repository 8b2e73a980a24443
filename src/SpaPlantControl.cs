using UnityEngine;

/// <summary>
/// Holder of one spa step's tools. A finished step hides it; nozzle is the holder shown after it.
/// </summary>
public class SpaPlantControl : MonoBehaviour
{
    public SpaPlantControl nozzle;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
