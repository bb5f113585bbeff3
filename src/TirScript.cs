using UnityEngine;

public class TirScript : MonoBehaviour
{
    public BouletScript boulet;
    /// <summary>
    /// Firing range: each cannonball flies this many seconds, and a RangeUp adds 0.5.
    /// </summary>
    public float distance = 0.5f;

    /// <summary>
    /// One cannonball from this ship along (x, y); the ship's own balls never hurt it.
    /// </summary>
    public void Tir(int x, int y)
    {
        BouletScript nouveau = Instantiate(boulet);
        nouveau.transform.position = transform.position;
        nouveau.direction = new Vector2(x, y);
        nouveau.lanceur = gameObject;
        nouveau.temps = distance;
    }
}
