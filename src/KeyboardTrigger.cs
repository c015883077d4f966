/*
 * Passes trigger hits on obstacles to the KeyboardPowerUp on the parent object, which plays its
 * bolt at this trigger's position, and tags the obstacle "DestroyedByPower".
 */
using UnityEngine;

public class KeyboardTrigger : MonoBehaviour
{

    void OnTriggerEnter(Collider hit)
    {
        // The tag is lowered first, so any tag containing "obstacle" in any case passes.
        if (hit.tag.ToLower().Contains("obstacle"))
        {
            KeyboardPowerUp ptrKeyboardPowerUp = transform.parent.GetComponent<KeyboardPowerUp>();
            string target = hit.gameObject.name.ToLower();
            // Names containing pipe or tunnel are left untouched, while golf destroys the whole
            // power-up.
            if (!target.Contains("pipe") && !target.Contains("golf") && !target.Contains("tunnel"))
            {
                // A hit on the obstacle's "Collider" child animates the obstacle itself.
                if (target.Contains("collider"))
                {
                    ptrKeyboardPowerUp.PlayAnimation(this.transform.position, hit.transform.parent.gameObject);
                    hit.gameObject.tag = "DestroyedByPower";
                }
                else
                {
                    ptrKeyboardPowerUp.PlayAnimation(this.transform.position, hit.gameObject);
                    hit.gameObject.tag = "DestroyedByPower";
                    
                }
                
            }
            else if (target.Contains("golf"))
            {
                Destroy(ptrKeyboardPowerUp.gameObject);
            }
        }
    }
}
