/*
 * Island that mirrors its sprite with even odds and destroys any other island that overlaps it.
 */
using UnityEngine;

public class IleScript : MonoBehaviour
{
    private void Awake()
    {
        SpriteRenderer spr = GetComponent<SpriteRenderer>();
        if(spr !=null && Random.Range(0,2) == 1)
        {
            spr.flipX = true;
        }
    }
    private void OnTriggerEnter2D(Collider2D otherCollider)
    {
        IleScript ile = otherCollider.gameObject.GetComponent<IleScript>();
        if (ile != null)
        {
            // Both islands receive this event, so an overlapping pair can both be removed.
            Destroy(ile.gameObject);
        }
    }
}
