using UnityEngine;

namespace Player
{
    /// <summary>
    /// Tells whether its part of the car touches the road: the ground or a drawn line.
    /// </summary>
    public class GroundedChecker : MonoBehaviour
    {
        int contacts;

        public bool IsGrounded
        {
            get { return contacts > 0; }
        }

        void OnCollisionEnter2D(Collision2D collision)
        {
            if (collision.gameObject.tag == "Ground" || collision.gameObject.tag == "Draw")
            {
                contacts++;
            }
        }

        void OnCollisionExit2D(Collision2D collision)
        {
            if (collision.gameObject.tag == "Ground" || collision.gameObject.tag == "Draw")
            {
                contacts--;
            }
        }
    }
}
