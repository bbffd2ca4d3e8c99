/*
 * Samples the ground under the player on every physics step, recording the hit, its distance and a
 * slope value, and reports collisions that are mostly vertical through hitGround.
 */
using UnityEngine;

public class GroundHit : PlayerBase {
    public LayerMask layer;

    private RaycastHit _hit;
    public RaycastHit hit {
        get {
            return _hit;
        }
    }
    public float distance {
        get;
        private set;
    }
    public float angle {
        get;
        private set;
    }

    public Vector3 lastGroundPoint {
        get;
        private set;
    }

    public Vector3 collisionVelocity {
        get;
        private set;
    }

    public System.Action<Vector3> hitGround {
        get;
        set;
    }

	private void FixedUpdate() {
		// Casts from 2 units above the object straight down for 10 units, so ground up to 8 units
		// below is found.
		if (Physics.Raycast(transform.position + V3.up * 2f, V3.down, out _hit, 10f, (int)layer)) {
			lastGroundPoint = _hit.point;
			distance = Vector3.Distance(transform.position, lastGroundPoint);
			// Dot product of the normal and world forward, scaled by Rad2Deg; for example, a dot
			// of 0.5 gives about 28.6.
			angle = Vector3.Dot(_hit.normal, V3.forward) * Mathf.Rad2Deg;
		} else {
		    // MaxValue makes any "within distance" test fail when no ground is found.
		    distance = float.MaxValue;
		}
	}

    void OnCollisionEnter(Collision collision) {
        collisionVelocity = collision.relativeVelocity;

        float x = collisionVelocity.x;
        if (x < 0f) 
            x *= -1f;
        float y = collisionVelocity.y;
        if (y < 0f)
            y *= -1f;
        float z = collisionVelocity.z;
        if (z < 0f)
            z *= -1f;

        // Fires only when the vertical speed is strictly larger than both others; for example, (1,
        // -5, 2) fires but (5, -5, 0) does not.
        if (y > x && y > z && hitGround != null)
            hitGround(collisionVelocity);
    }
}
