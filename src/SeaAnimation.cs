/*
 * Scrolls the mesh's main texture horizontally every frame. The scrolling starts in Start only if
 * a MeshRenderer is present, and it runs until the object is deactivated or destroyed.
 */
using UnityEngine;
using System.Collections;

public class SeaAnimation:MonoBehaviour 
{
    [SerializeField]
    float m_Speed = 0.05f;


	void Start () {
        MeshRenderer tRenderer = transform.GetComponent<MeshRenderer>();
        if (tRenderer != null)
            StartCoroutine(Play(tRenderer));
	}

    IEnumerator Play(MeshRenderer pRenderer)
    {
        Vector2 offset = pRenderer.material.mainTextureOffset;
        while (true)
        {
            // The step is per frame, not per second: at 60 fps and 0.05 the offset advances 3
            // units each second.
            offset.x += m_Speed;
            pRenderer.material.mainTextureOffset = offset;
            yield return new WaitForEndOfFrame();
        }
    }
}
