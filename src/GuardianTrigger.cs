/*
 * Attached to the guardian's invisible box, it disables each obstacle-tagged object it touches
 * unless the name contains pipe, golf or tunnel. It hides the object's UISprite children, deletes
 * its "Collider" child and retags it "DestroyedByPower".
 */
using UnityEngine;

public class GuardianTrigger : MonoBehaviour
{
	GuardianBehaviour guardian ;

	void Start()
	{
		guardian = FindObjectOfType(typeof(GuardianBehaviour)) as GuardianBehaviour;
	}

	void OnTriggerEnter(Collider hit)
	{
		string strTag = hit.transform.tag.ToLower();
		// The new tag no longer contains "obstacle", so each object is handled only once.
		if (strTag.Contains("obstacle")){

			string str = hit.name.ToLower();
			if (!str.Contains("pipe") && !str.Contains("golf") && !str.Contains("tunnel"))
			{
				hit.transform.tag = "Untagged";
				foreach (Transform child in hit.transform)
				{		
					if (child.GetComponent<UISprite>() != null)
					{
						child.GetComponent<UISprite>().enabled = false;
					}
				}
			}
			else
			{
				// Pipes, golf carts and tunnels are left whole.
				return;
			}
			if (hit.transform.FindChild("Collider") != null)
			{
				Destroy(hit.transform.FindChild("Collider").gameObject);
			}
			hit.gameObject.tag = "DestroyedByPower";
		}	
	}

}
