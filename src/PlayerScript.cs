/*
 * Player ship driven each frame from the keyboard. Held Z, D, S and Q keys set the Rigidbody2D
 * velocity, with wind from VentScript applied. Pressing an arrow key fires through TirScript in
 * that direction.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    public Vector2 speed = new Vector2(1,1);
    public Sprite haut;
    public Sprite bas;
    public Sprite gauche;
    public Sprite droite;

    private SpriteRenderer spr;

    Rigidbody2D rb;
    Vector2 mouvement;

    // Update is called once per frame
    void Update()
    {
        if (spr == null)
        {
            spr = GetComponent<SpriteRenderer>();
        }
        // Held keys move the ship for as long as they are down, while GetKeyDown fires only on the
        // frame an arrow is pressed.
        Deplacement(Input.GetKey(KeyCode.Z), Input.GetKey(KeyCode.D), Input.GetKey(KeyCode.S), Input.GetKey(KeyCode.Q));
        Tir(Input.GetKeyDown(KeyCode.UpArrow), Input.GetKeyDown(KeyCode.RightArrow), Input.GetKeyDown(KeyCode.DownArrow), Input.GetKeyDown(KeyCode.LeftArrow));
        if(rb == null)
        {
            rb = GetComponent<Rigidbody2D>();
        }
        rb.velocity = mouvement;
    }
    private void Deplacement(bool h, bool d, bool b, bool g)
    {
        // Axes add up, so two keys give a diagonal and opposite keys cancel: holding Z and S with
        // no wind gives 0 on y. The sprite ends as the last matching key in the order up, down,
        // right, left.
        mouvement = new Vector2(0,0);
        if (h)
        {
            spr.sprite = haut;
            // The force > 0 test keeps a zero force out of the division. With speed 1 and force 2,
            // moving with the wind gives 2 and moving against it gives 0.5.
            if (VentScript.dir == 1 && VentScript.force>0)
            {
                mouvement.y += speed.y * VentScript.force;
            }
            else if(VentScript.dir == 3 && VentScript.force >0)
            {
                mouvement.y += speed.y / VentScript.force;
            }
            else
            {
                mouvement.y += speed.y;
            }
        }
        if (b)
        {
            spr.sprite = bas;
            if (VentScript.dir == 3 && VentScript.force > 0)
            {
                mouvement.y -= speed.y * VentScript.force;
            }
            else if (VentScript.dir == 1 && VentScript.force > 0)
            {
                mouvement.y -= speed.y / VentScript.force;
            }
            else
            {
                mouvement.y -= speed.y;
            }
        }
        if (d)
        {
            spr.sprite = droite;
            if (VentScript.dir == 2 && VentScript.force > 0)
            {
                mouvement.x += speed.x * VentScript.force;
            }
            else if (VentScript.dir == 4 && VentScript.force > 0)
            {
                mouvement.x += speed.x / VentScript.force;
            }
            else
            {
                mouvement.x += speed.x;
            }
        }
        if (g)
        {
            spr.sprite = gauche;
            if (VentScript.dir == 4 && VentScript.force > 0)
            {
                mouvement.x -= speed.x*VentScript.force;
            }
            else if (VentScript.dir == 2 && VentScript.force > 0)
            {
                mouvement.x -= speed.x / VentScript.force;
            }
            else
            {
                mouvement.x -= speed.x;
            }
        }
        
    }
    private void Tir(bool h, bool d, bool b, bool g)
    {
        TirScript tir = GetComponent<TirScript>();
        if(tir == null)
        {
            return;
        }
        // The else-if chain fires at most one shot per frame, preferring up, then right, down and
        // left.
        if (h)
        {
            tir.Tir(0, 1);
        }
        else if (d)
        {
            tir.Tir(1, 0);
        }
        else if (b)
        {
            tir.Tir(0, -1);
        }
        else if (g)
        {
            tir.Tir(-1, 0);
        }
    }
}
