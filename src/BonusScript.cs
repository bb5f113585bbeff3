/*
 * Pickup placed at a random point in the play area when created. When a ship's trigger touches it,
 * type 1 adds one armour point and type 2 adds 0.5 to the ship's TirScript firing distance, then
 * the pickup is destroyed. Touching an island removes it, and any other type code leaves it in
 * place.
 */
using UnityEngine;

public class BonusScript : MonoBehaviour
{
    public int type;
    public string typeStr = "no_set";

    private void Awake()
    {
        // Random.Range on floats picks a point inside the rectangle bounded by the two
        // GlobalVariables corners, and z stays 0.
        transform.position = new Vector3(Random.Range(GlobalVariables.angleBasGauche.x, GlobalVariables.angleHautDroit.x), Random.Range(GlobalVariables.angleBasGauche.y, GlobalVariables.angleHautDroit.y));
    }
    private void OnTriggerEnter2D(Collider2D otherCollider)
    {
        // Enemy ships gain armour through VieIaScript and the player below through VieScript;
        // otherwise the two branches are alike.
        if (otherCollider.gameObject.GetComponent<IaScript>() != null)
        {
            switch (type)
            {
                case (1):
                    otherCollider.gameObject.GetComponent<VieIaScript>().addVie();
                    Destroy(gameObject);
                    break;
                case (2):
                    if (otherCollider.gameObject.GetComponent<TirScript>() != null)
                    {
                        otherCollider.gameObject.GetComponent<TirScript>().distance += 0.5f;
                    }
                    Destroy(gameObject);
                    break;
            }
        }
        if (otherCollider.gameObject.GetComponent<PlayerScript>() != null)
        {
            switch (type)
            {
                case (1):
                    otherCollider.gameObject.GetComponent<VieScript>().addVie();
                    Destroy(gameObject);
                    break;
                case (2):
                    // A ship without a TirScript cannot fire, so the range does not apply.
                    if (otherCollider.gameObject.GetComponent<TirScript>() != null)
                    {
                        otherCollider.gameObject.GetComponent<TirScript>().distance += 0.5f;
                    }
                    Destroy(gameObject);
                    break;
            }
        }
        // A bonus that spawns overlapping an island is removed with no effect on any ship.
        if (otherCollider.gameObject.GetComponent<IleScript>() != null)
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// typeStr is only a label: 1 gives "Vie", 2 gives "RangeUp" and anything else gives "unknow",
    /// while type keeps the number as passed.
    /// </summary>
    public void setType(int numType)
    {
        type = numType;
        switch (numType)
        {
            case 1:
                typeStr = "Vie";
                break;
            case 2:
                typeStr = "RangeUp";
                break;
            default:
                typeStr = "unknow";
                break;
        }
    }

}
