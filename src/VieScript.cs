/*
 * Player armour. A cannonball fired by another ship is destroyed and costs one point, and the
 * Armure label shows the points left. At zero or below, the player is destroyed and GeneralScript
 * shows Game Over.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class VieScript : MonoBehaviour
{
    public GeneralScript general;
    public Text affichage;

    public int vie = 2;

    private void OnTriggerEnter2D(Collider2D otherCollider)
    {
        BouletScript boulet = otherCollider.gameObject.GetComponent<BouletScript>();
        // Comparing lanceur keeps the player's own shots from hurting it.
        if (boulet != null && boulet.lanceur != gameObject)
        {
            Destroy(boulet.gameObject);
            removeVie();
        }
    }
    public void removeVie(int perte = 1)
    {
        vie -= perte;
        if (vie > 0)
        {
            affichage.text = "Armure : "+vie;
        }
        else
        {
            Destroy(gameObject);
            general.End(false);
        }
    }
    public void addVie()
    {
        vie++;
        affichage.text = "Armure : " + vie;
    }
}
