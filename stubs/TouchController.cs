// Stand-in for the TouchController on-screen joystick (a touch device): its axes are Input's, set by the host.
using UnityEngine;

public class TouchController : MonoBehaviour
{
    public float GetAxis(string axisName)
    {
        return Input.GetAxis(axisName);
    }
}
