/*
 * On Start, spawns the MainDriver prefab only when no Main exists yet, requests the game_launch
 * placement from the Controller's content requester, then removes its own object.
 */
using UnityEngine;

public class MainInit : MonoBehaviour
{
    void Start()
    {
        if (FindObjectOfType<Main>() == null)
        {
            GameObject go = Instantiate(Resources.Load("Prefabs/MainDriver")) as GameObject;
            go.name = "MainDriver";

            PlayHaven.PlayHavenContentRequester requester = GameObject.Find("Controller").GetComponent<PlayHaven.PlayHavenContentRequester>();
            requester.placement = "game_launch";
            requester.Request();
        }

        Destroy(gameObject);
    }
}
