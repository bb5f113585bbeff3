/*
 * Static settings kept across scene loads: the enemy and island counts from the menu, and the
 * corners of the spawn rectangle.
 */
using UnityEngine;

public static class GlobalVariables
{
    public static int ennemi = 1;
    public static int ile = 1;

    public static Vector2 angleBasGauche = new Vector2(-10, -4);
    public static Vector2 angleHautDroit = new Vector2(13, 23);
}
