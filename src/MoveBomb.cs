/*
 * Spins each child 180 degrees per second and hides it once its world y falls to -300 or below.
 * After Unparent, the bomb flies free for five seconds.
 */
using UnityEngine;

public class MoveBomb : MonoBehaviour
{
    int m_iMinHeight = -300;
    int m_iSpeed = 500;
    bool m_bUnparented = false;

    public void Unparent()
    {
        transform.parent = null;
        m_bUnparented = true;
        transform.eulerAngles = new Vector3(0, 0, 305);
        Destroy(this.gameObject,5.0f);
    }

    void Moving()
    {

        foreach (Transform child in transform)
        {
            Vector3 pos = child.position;
            if (pos.y > m_iMinHeight)
            {
                child.renderer.enabled=true;
                child.Rotate(new Vector3(0, 0, 180*Time.deltaTime));
            }
            else
                child.renderer.enabled=false;
        }
        if(m_bUnparented)
        {
            // With the z angle of 305 set in Unparent, local right is about (0.57, -0.82), so the
            // bomb travels down and right at 500 units per second.
            transform.Translate(Vector3.right * m_iSpeed * Time.deltaTime,Space.Self);
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        Moving();
    }

}
