/*
 * Trigger that ends the level: when a collider on the player layer enters, it marks the game as
 * won, passes false to the stop button and puts that player into the win state.
 */
using UnityEngine;

public class WinPoint : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }


    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == Data.self.playerLayer)
        {
            Player player = other.GetComponent<Player>();
            Data.self.isGameWin = true;
            UiMgr.Self.gamePanel.SetStopBtn(false);
            player.SetWinState();
        }
    }
}
