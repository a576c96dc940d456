/*
 * Gives a body leaving a flipper a small sideways, slightly downward push, once per setting of
 * miniGameManager.FlipForce, which is cleared after the push.
 */
using UnityEngine;

public class FlipperScript : MonoBehaviour
{
    private void OnCollisionExit2D(Collision2D col)
    {
        if (miniGameManager.FlipForce)
        {
            // Only the object named right_flipper pushes left; any other flipper pushes right.
            if (this.gameObject.name == "right_flipper")
            {
                col.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(-0.005f, -0.0007f));
            }
            else
            {
                col.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(0.005f, -0.0007f));
            }
            miniGameManager.FlipForce = false;
        }
    }
}
