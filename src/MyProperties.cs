/*
 * Carries an obstacle's shape, color and sprite index; Collision is true only when neither shape
 * nor color matches the player's current head.
 */
using UnityEngine;

public class MyProperties : MonoBehaviour
{
    public int index;
    public string shape = "circle";
    public string color = "blue";

    public bool Collision()
    {
        if (shape == PlayerControl.playerInstance.headShape)
        {
            return false;
        }
        if (color == PlayerControl.playerInstance.headColor)
        {
            return false;
        }
        return true;
    }
}
