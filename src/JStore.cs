/*
 * Turns left clicks on the store screen into in-app purchase requests through the Prime31
 * GoogleIAB plugin. Each frame, Update checks for a press and passes the mouse position to
 * ButtonControls. ButtonControls tests that position against each public button's screen rectangle
 * and starts the purchase of the product tied to the button that was hit.
 */
using UnityEngine;
using System;
using Prime31;

public class JStore : MonoBehaviour
{
    GUITexture Store_Text,noads, unlockguns,unlockgunslevels,Exit_BT,Buy1,Buy2,Buy3;
    public GUITexture btn1, btn2, btn3, btn4, btn5, btn6,restore;
    bool onTimeclick , mgamesclicked;
    public GameObject storeObj;
    void Start()
    {
        onTimeclick = false;
    }
    private void queryInventoryFailedEvent(string error)
    {
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
            ButtonControls(Input.mousePosition);
            
    }
    /// <summary>
    /// The mouse position is in screen pixels, the same space GetScreenRect returns, so Contains
    /// compares them directly.
    /// </summary>
    void ButtonControls(Vector2 position)

    {
        // These are separate ifs, not else-ifs, so a point inside two overlapping buttons triggers
        // both purchase requests in one click.
        if (btn1.GetScreenRect().Contains(position))
        {
            Debug.Log("Btn Click1");
            // btn1 requests the ad-removal product, and btn2 to btn6 request coin packs of rising
            // size.
            GoogleIAB.purchaseProduct("com.city.sniper.shooting.noads");
            
        }
        if (btn2.GetScreenRect().Contains(position))
        {
            Debug.Log("Btn Click2");
            GoogleIAB.purchaseProduct("com.city.sniper.shooting.10000coins");
           
        }
        if (btn3.GetScreenRect().Contains(position))
        {
            GoogleIAB.purchaseProduct("com.city.sniper.shooting.20000coins");
            Debug.Log("Btn Click3");
        }
        if (btn4.GetScreenRect().Contains(position))
        {
            GoogleIAB.purchaseProduct("com.city.sniper.shooting.40000coins");
            Debug.Log("Btn Click4");
        }
        if (btn5.GetScreenRect().Contains(position))
        {
            GoogleIAB.purchaseProduct("com.city.sniper.shooting.60000coins");
            Debug.Log("Btn Click5");
        }
        if (btn6.GetScreenRect().Contains(position))
        {
            GoogleIAB.purchaseProduct("com.city.sniper.shooting.80000coins");
            Debug.Log("Btn Click6");
        }
        if (restore.GetScreenRect().Contains(position))
        {

            Debug.Log("Btn restore");
        }
    }
}
