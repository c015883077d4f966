/*
 * Relays to PlayCameraAnimation on the first DisplayGameResult found in the scene.
 */
using UnityEngine;

public class StarGameResultLink : MonoBehaviour {
    public void PlayCameraShakeAnimation() {
        Object.FindObjectOfType<DisplayGameResult>().PlayCameraAnimation();
    }
}
