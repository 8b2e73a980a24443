/*
 * Declares an empty MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;
using TabTale.Zenmenia;

public class GroomRingHand : MonoBehaviour
{
}
