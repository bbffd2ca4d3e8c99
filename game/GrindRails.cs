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
        State oldState = state;
        switch (wheelsGrounded.state) {
            case WheelsGrounded.State.OnAir:
                if (rigidbody.velocity.y <= 0) {
                    if (groundHit.distance <= distanceDetect) {
                        if (groundHit.hit.collider == null) {
                            if (state != State.Normal)
                                oldState = State.Exiting;
                        } else {
                            if (state != State.Normal && !groundHit.hit.collider.tag.Equals("Rail"))
                                oldState = State.Exiting;
                            else if (state != State.Normal)
                                oldState = State.Entering;
                        }
                    }
                }
            break;

            case WheelsGrounded.State.OnGround:
                if (groundHit.hit.collider == null) {
                    if (state != State.Normal) oldState = State.Exiting;
                } else {
                    oldState = groundHit.hit.collider.tag.Equals("Rail") ? State.Grinding : State.Normal;
                }
            break;
        }

        if (state != oldState) {
            if (StateChange != null) StateChange(oldState);
            state = oldState;
        }
    }

    void OnLand(WheelsGrounded.State wheelState) {
        State oldState = state;
        switch (wheelState) {
            case WheelsGrounded.State.OnGround:
                if (groundHit.hit.collider == null) {
                    oldState = State.Normal;
                } else {
                    oldState = groundHit.hit.collider.tag.Equals("Rail") ? ((state == State.Normal) ? State.Entering : State.Grinding) : State.Normal;
                }

                if (StateChange != null) StateChange(oldState);
                state = oldState;
            break;

            case WheelsGrounded.State.OnAir:
                if (state != State.Normal) oldState = State.Exiting;

                if (state != oldState) {
                    if (StateChange != null) StateChange(oldState);
                    state = oldState;
                }
            break;
        }
    }
}
