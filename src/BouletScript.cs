/*
 * Cannonball that moves at speed times direction each physics step and destroys itself temps
 * seconds after Start.
 */
using UnityEngine;

public class BouletScript : MonoBehaviour
{
    public int speed = 2;
    public Vector2 direction = new Vector2(0,1);
    public int dommage = 1;
    public float temps = 0.5f;
    public GameObject lanceur;

    Vector2 movement;
    Rigidbody2D rb;

    private void Start()
    {
        // The lifetime is read once here, so addTemps only lengthens it if it is called before
        // Start runs.
        Destroy(gameObject, temps);
    }
    private void Update()
    {
            movement = new Vector2(speed * direction.x, speed * direction.y);
    }
    private void FixedUpdate()
    {
        if (rb == null)
        {
            rb = GetComponent<Rigidbody2D>();
        }
        rb.velocity = movement;
    }
    public void addTemps()
    {
        temps += 0.5f;
    }
}
