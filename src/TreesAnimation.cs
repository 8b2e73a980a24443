/*
 * Sways the tree by ping-ponging a random 7–9 degree local Z rotation every two seconds.
 */
using UnityEngine;

public class TreesAnimation : MonoBehaviour 
{
	void Start () 
    {
        LeanTween.rotateAroundLocal(this.gameObject, Vector3.forward, CCRandom.Range(7f, 9f), 2).setLoopPingPong();
	}
}
