/*
 * Camera that follows the player's x and y at z -10. On each axis it keeps the last in-range value
 * once the player leaves -7..9.9 horizontally or -3.9..22.6 vertically.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{ 
    public PlayerScript ps;

    float lastX, lastY;

    private void Update()
    {
        Transform transform = ps.GetComponent<Transform>();
        float x, y;
        x = transform.position.x;
        y = transform.position.y;
        if (x > -7 && x < 9.9)
        {
            lastX = x;
        }
        else
        {
            x = lastX;
        }
        if(y > -3.9 && y < 22.6)
        {
            lastY = y;
        }
        else
        {
            y = lastY;
        }
        this.transform.position = new Vector3(x, y, -10);
    }
}
