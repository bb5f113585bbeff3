using UnityEngine;

public class VieIaScript : MonoBehaviour
{
    public int vie = 2;
    private void OnTriggerEnter2D(Collider2D otherCollider)
    {
        BouletScript boulet = otherCollider.gameObject.GetComponent<BouletScript>();
        // Own cannonballs are ignored; a hitting ball is consumed.
        if (boulet != null && boulet.lanceur != gameObject)
        {
            Destroy(boulet.gameObject);
            removeVie();
        }
    }
    public void removeVie(int perte = 1)
    {
        vie -= perte;
        // Only the hit that takes the last armour counts the sinking, even when more balls land in
        // the same frame, before the destroy.
        if (vie <= 0 && vie + perte > 0)
        {
            // Keeps the live enemy count that GeneralScript checks for victory.
            GlobalVariables.ennemi--;
            Destroy(gameObject);
        }
    }
    public void addVie()
    {
        vie++;
    }
}
