/*
 * Calls Win when the Player enters while the game is active.
 */
using UnityEngine;

public class gFinisher : MonoBehaviour
{
    public gGame game;

    void OnTriggerEnter(Collider coll)
    {
        if (coll.tag=="Player" && game.isActive)
        {
            game.Win();
        }
    }
}
