/*
 * Bobs the ship by ping-ponging its Y toward a random 0.3–0.4 over three seconds.
 */
using UnityEngine;

public class ShipAnimation : MonoBehaviour 
{

	void Start () 
    {
        LeanTween.moveY(this.gameObject, CCRandom.Range(0.3f, 0.4f), 3).setLoopPingPong();
    }

}
