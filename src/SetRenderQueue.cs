/*
 * Each frame, sets the render queue of this object's UISprite material to renderQueue, 2000 unless
 * changed in the Inspector.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour
{
    public int renderQueue = 2000;

    Material mMat;
	
	// Update is called once per frame
	void Update () {
        GetComponent<UISprite>().material.renderQueue = renderQueue;
	}
    
    void OnDestroy()
    {
        if (mMat != null)
        {
            Destroy(mMat);
        }
    }
}
