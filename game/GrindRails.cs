/*
 * Tracks whether the player is grinding a rail, from the wheel grounding state and the ground ray,
 * where rails are colliders tagged "Rail". The state changes in two places: OnLand runs on each
 * WheelsGrounded state change, and FixedUpdate corrects the state on every physics step.
 * StateChange is raised before state is assigned, so handlers that read state still see the old
 * value.
 */
using UnityEngine;

public class GrindRails : PlayerBase {
    public enum State {
        Normal, Entering, Grinding, Exiting
    }

    [Range(0f, 10f)]
    [SerializeField] private float distanceDetect;

    public State state {
        get;
        private set;
    }

    public System.Action<State> StateChange {
        get;
        set;
    }

    void Awake () {
        wheelsGrounded.StateChange += OnLand;
    }

    void FixedUpdate () {
        // muda entre entering, grinding e exiting de acordo com wheels
        State newState = state;
        switch (wheelsGrounded.state) {
            case WheelsGrounded.State.OnAir:
                // In the air the state changes only while falling and within distanceDetect of the
                // ground, and it never leaves Normal here.
                if (rigidbody.velocity.y <= 0) {
                    if (groundHit.distance <= distanceDetect) {
                        if (groundHit.hit.collider == null) {
                            if (state != State.Normal)
                                newState = State.Exiting;
                        } else {
                            // Falling back toward a rail keeps a grind alive as Entering; falling
                            // toward any other surface ends it.
                            if (state != State.Normal && !groundHit.hit.collider.tag.Equals("Rail"))
                                newState = State.Exiting;
                            else if (state != State.Normal)
                                newState = State.Entering;
                        }
                    }
                }
            break;

            case WheelsGrounded.State.OnGround:
                if (groundHit.hit.collider == null) {
                    if (state != State.Normal) newState = State.Exiting;
                } else {
                    // On the ground the state comes from the surface alone, so the Entering set by
                    // OnLand becomes Grinding on the next step.
                    newState = groundHit.hit.collider.tag.Equals("Rail") ? State.Grinding : State.Normal;
                }
            break;
        }

        if (state != newState) {
            if (StateChange != null) StateChange(newState);
            state = newState;
        }
    }

    void OnLand(WheelsGrounded.State wheelState) {
        State newState = state;
        switch (wheelState) {
            case WheelsGrounded.State.OnGround:
                if (groundHit.hit.collider == null) {
                    newState = State.Normal;
                } else {
                    // Landing on a rail from Normal gives Entering; landing on a rail from any
                    // grind state gives Grinding.
                    newState = groundHit.hit.collider.tag.Equals("Rail") ? ((state == State.Normal) ? State.Entering : State.Grinding) : State.Normal;
                }

                // Raised on every landing, even when the state is unchanged.
                if (StateChange != null) StateChange(newState);
                state = newState;
            break;

            case WheelsGrounded.State.OnAir:
                // Leaving the ground turns any grind state into Exiting, which holds until the
                // next ground contact.
                if (state != State.Normal) newState = State.Exiting;

                if (state != newState) {
                    if (StateChange != null) StateChange(newState);
                    state = newState;
                }
            break;
        }
    }
}
