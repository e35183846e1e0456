/*
 * Holds the placed Furniture on a spawned object and turns the transform about z by 90 degrees per
 * rotation step. Values outside 0 to 3 leave it unturned.
 */
using UnityEngine;

public class GeneratedFurni : MonoBehaviour
{
    public Furniture furni;

    public void Rotar(int rotation)
    {
        switch (rotation)
        {
            case 0:
                break;
            case 1:
                transform.Rotate(0, 0, 90);
                break;
            case 2:
                transform.Rotate(0, 0, 180);
                break;
            case 3:
                transform.Rotate(0,0, 270);
                break;
            default:
                break;
        }
    }
}
