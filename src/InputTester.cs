/*
 * Writes one fixed line to the Unity console whenever one of these methods is called, which shows
 * which input callbacks reach this object; none of them reads input or changes state.
 */
using UnityEngine;

public class InputTester : MonoBehaviour
{
    public void OnDeviceLost()
    {
        Debug.Log("OnDeviceLost");
    }

    public void OnDeviceRegained()
    {
        Debug.Log("OnDeviceRegained");
    }

    public void OnControlsChanged()
    {
        Debug.Log("OnControlsChanged");
    }

    public void OnNavigate()
    {
        Debug.Log("OnNavigate");
    }

    public void OnSubmit()
    {
        Debug.Log("OnSubmit");
    }

    public void OnCancel()
    {
        Debug.Log("OnCancel");
    }

    public void OnPoint()
    {
        Debug.Log("OnPoint");
    }

    public void OnClick()
    {
        Debug.Log("OnClick");
    }

    public void OnScrollWheel()
    {
        Debug.Log("OnScroolWheel");
    }

    public void OnMiddleClick()
    {
        Debug.Log("OnMiddleClick");
    }

    public void OnRightClick()
    {
        Debug.Log("OnRightClick");
    }
}
