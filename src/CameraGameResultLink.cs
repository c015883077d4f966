/*
 * Relays to PlayStarAnimation on the first DisplayGameResult found in the scene.
 */
using UnityEngine;

public class CameraGameResultLink : MonoBehaviour {
    public void PlayScoreAnimation() {
        Object.FindObjectOfType<DisplayGameResult>().PlayStarAnimation();
    }
}
