using UnityEngine;

// Spins its transform about the up axis while enabled.
public class CCRotate : MonoBehaviour
{
    [SerializeField]
    private float m_Speed = 20f;

    void Update()
    {
        transform.Rotate(0, m_Speed * Time.deltaTime, 0);
    }
}
