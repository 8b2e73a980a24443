/*
 * A component whose Start and Update are empty, so it adds no behaviour.
 */
using UnityEngine;

public class CSCameraMoveTag : MonoBehaviour
{
    private void Start()
    {

    }

    private void Update()
    {

    }
}
