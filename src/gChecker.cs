/*
 * Sets inZone while a collider with the chosen tag stays in the trigger, and clears it about three
 * physics steps after contact stops.
 */
using UnityEngine;

public class gChecker : MonoBehaviour
{
    public string tagCheck;
    public bool inZone = false;
    int time = 0;

    void FixedUpdate()
    {
        if (time > 0)
        {
            time--;
            if (time == 0)
            {
                inZone = false;
            }
        }
    }

    void OnTriggerStay(Collider coll)
    {
        if (coll.tag == tagCheck)
        {
            time = 3;
            inZone = true;
        }
    }
}
