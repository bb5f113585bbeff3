/*
 * Enemy ship that heads up, right, down or left (codes 1 to 4) and picks a random new heading
 * every updateTime seconds. Its child detectors call ChangeDirection, Tir and SetDir. Every
 * heading change goes through Deplacement, which sets the Rigidbody2D velocity scaled by the wind
 * in VentScript.
 */
using UnityEngine;

public class IaScript : MonoBehaviour
{
    public Vector2 speed = new Vector2(1,1);

    public Sprite haut;
    public Sprite bas;
    public Sprite gauche;
    public Sprite droite;

    private SpriteRenderer spr;

    public int dir;

    Rigidbody2D rb;
    Vector2 mouvement;

    private float cooldown;
    public float updateTime = 5f;

    void Start()
    {
        // Starting at zero makes the first Update choose a heading at once.
        cooldown = 0;
        if (spr == null)
        {
            spr = GetComponent<SpriteRenderer>();
        }
        if(rb == null)
        {
            rb = GetComponent<Rigidbody2D>();
        }
    }

    void Update()
    {
        if(cooldown > 0)
        {
            cooldown -= Time.deltaTime;
        }
        if(cooldown <= 0)
        {
            cooldown = updateTime;
            ChangeDirection();
        }
    }
    public void ChangeDirection(int notInclude = 0)
    {
        do
        {
            // Random.Range(1, 5) yields 1 to 4. The loop rejects the direction against the wind
            // and notInclude, and because these are at most two of the four values, it always
            // ends.
            dir = Random.Range(1, 5);
        } while (dir == VentScript.opposite || dir == notInclude);
        Deplacement(dir);
    }
    public void SetDir(int dir)
    {
        Deplacement(dir);
    }

    public void Deplacement(int dir)
    {
        // Resetting first means a code outside 1..4 leaves the ship stopped.
        mouvement = new Vector2(0,0);
        switch (dir)
        {
            case 1:
                spr.sprite = haut;
                // Moving with the wind multiplies the speed by force, and moving against it
                // divides. For speed.y 1 and force 2, going up with the wind gives 2 and against
                // it gives 0.5. Random heading changes skip the upwind direction, but Tir and
                // SetDir can still choose it.
                if(dir == VentScript.dir)
                {
                    mouvement.y += speed.y * VentScript.force;
                }
                else if (dir == VentScript.opposite)
                {
                    mouvement.y += speed.y / VentScript.force;
                }
                else
                {
                    mouvement.y += speed.y;
                }
                break;
            case 2:
                spr.sprite = droite;
                if (dir == VentScript.dir)
                {
                    mouvement.x += speed.x * VentScript.force;
                }
                else if (dir == VentScript.opposite)
                {
                    mouvement.x += speed.x / VentScript.force;
                }
                else
                {
                    mouvement.x += speed.x;
                }
                break;
            case 3:
                spr.sprite = bas;
                if (dir == VentScript.dir)
                {
                    mouvement.y -= speed.y * VentScript.force;
                }
                else if (dir == VentScript.opposite)
                {
                    mouvement.y -= speed.y / VentScript.force;
                }
                else
                {
                    mouvement.y -= speed.y;
                }
                break;
            case 4:
                spr.sprite = gauche;
                if (dir == VentScript.dir)
                {
                    mouvement.x -= speed.x * VentScript.force;
                }
                else if (dir == VentScript.opposite)
                {
                    mouvement.x -= speed.x / VentScript.force;
                }
                else
                {
                    mouvement.x -= speed.x;
                }
                break;
        }
        rb.velocity = mouvement;
    }
    public void Tir(int dir, bool suivre = true)
    {
        // Without a TirScript the ship neither fires nor turns.
        TirScript tir = GetComponent<TirScript>();
        if (tir == null)
        {
            return;
        }
        switch (dir)
        {
            case 1:
                tir.Tir(0, 1);
                break;
            case 2:
                tir.Tir(1, 0);
                break;
            case 3:
                tir.Tir(0, -1);
                break;
            case 4:
                tir.Tir(-1, 0);
                break;
        }
        // With suivre the ship adopts the firing direction and sails toward the target; SetDir, by
        // contrast, moves the ship without updating dir.
        if (suivre)
        {
            this.dir = dir;
            Deplacement(dir);
        }
        
    }
}
