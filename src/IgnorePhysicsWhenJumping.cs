/*
 * Disables the listed colliders while bunny.goingUp is true and re-enables them when it becomes
 * false. It acts only when the flag changes, rather than setting enabled on every physics step.
 */
using UnityEngine;

public class IgnorePhysicsWhenJumping : MonoBehaviour {
		public Collider2D[] collidersToIgnore;
		public Bunny bunny; 
		private bool oldGoingUp = false;

		void FixedUpdate () 
		{
			if (oldGoingUp != bunny.goingUp)
            {
				    oldGoingUp = bunny.goingUp;
                if (bunny.goingUp)
                {
                    foreach (Collider2D col in collidersToIgnore)
                    {
                        col.enabled = false;
                    }
                }
                else
                {
                    foreach (Collider2D col in collidersToIgnore)
                    {
                        col.enabled = true;
                    }
                }
              
            }
		}
}
