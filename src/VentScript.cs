using UnityEngine;

/// <summary>
/// The game's wind, on a heading like the ships': 1 up, 2 right, 3 down, 4 left. Outside a game
/// all stay 0: no wind.
/// </summary>
public class VentScript : MonoBehaviour
{
    public static int dir;
    public static int opposite;
    public static float force;

    private void Awake()
    {
        dir = Random.Range(1, 5);
        opposite = dir > 2 ? dir - 2 : dir + 2;
        // Above 1, so sailing against the wind is slower; IaScript divides by it.
        force = Random.Range(1.5f, 2.5f);
    }
}
