/*
 * An empty subclass; it adds nothing to DressButtonState.
 */
using UnityEngine;

public class HairSalonButtonState : DressButtonState
{
}
