/*
 * Child trigger of an enemy ship that watches the side given by dir and passes what enters it to
 * the parent IaScript.
 */
using UnityEngine;

public class DetecteurScript : MonoBehaviour
{
    private IaScript parent;
    public int dir;
    private void Awake()
    {
        parent = gameObject.GetComponentInParent<IaScript>();
    }
    private void OnTriggerEnter2D(Collider2D otherCollider)
    {
        // Walls and islands only count for the detector that faces the current heading; the ship
        // then picks any other direction.
        if (otherCollider.gameObject.GetComponent<MurScript>() != null && dir == parent.dir)
        {
           parent.ChangeDirection(dir);
        }
        if (otherCollider.gameObject.GetComponent<IleScript>() != null && dir == parent.dir)
        {
            parent.ChangeDirection(dir);
        }
        if (otherCollider.gameObject.GetComponent<PlayerScript>() != null)
        {
            parent.Tir(dir);
        }
        if (otherCollider.gameObject.GetComponent<IaScript>() != null)
        {
            IaScript ia = otherCollider.gameObject.GetComponent<IaScript>();
            if (ia != parent)
            {
                // Random.Range(0, 5) gives 0 to 4, so one time in five the ship fires and turns
                // toward the other enemy; otherwise it fires without turning.
                int rand = Random.Range(0, 5);
                if (rand == 0)
                {
                    parent.Tir(dir);
                }
                else
                {
                    parent.Tir(dir, false);
                }
            }
        }
        if (otherCollider.gameObject.GetComponent<BonusScript>() != null)
        {
            // SetDir steers toward the bonus without updating parent.dir.
            parent.SetDir(dir);
        }
    }
}
