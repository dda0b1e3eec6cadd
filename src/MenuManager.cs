/*
 * Loads scenes by name and periodically triggers ShowNow on a scene object.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    float t = 0;

    public void LoadScene(string level)
    {
        Application.LoadLevel(level);
    }

    void Update()
    {
        t += Time.deltaTime;
        if (t > 7)
        {
            // First call comes after 7 s, then every 27 s.
            t = -20;
            GameObject.Find("ADS").GetComponent<TorroRenADS>().ShowNow();
        }
    }
}
