/*
 * Triggers the game manager's lose state when a Bot-tagged collider enters.
 */
using UnityEngine;

public class gEnder : MonoBehaviour
{
    void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "Bot")
        {
            gGameManager.Instance.SetLose();
        }
    }
}
