using System;
using UnityEngine;

/// <summary>
/// Este componente se utiliza para detectar si el objeto está en el suelo o en el aire.
/// </summary>
public class WheelsGrounded : PlayerBase {

    public enum State {
        OnGround, OnAir, Unstable
    }

    /// <summary>
    /// Estado de las ruedas.
    /// </summary>
    public State state { get; private set; }

    /// <summary>
    /// Evento llamado cuando el estado de las ruedas ha cambiado.
    /// </summary>
    public Action<State> StateChange { get; set; }

    /// <summary>
    /// Almacena el último tag de superficie tocada.
    /// </summary>
    public string lastGroundedTag { get; private set; }

    /// <summary>
    /// Las ruedas del objeto.
    /// </summary>
    public WheelCollider[] wheels;

    /// <summary>
    /// Almacena la información de la última colisión con el suelo.
    /// </summary>
    private WheelHit wheelHit;

    /// <summary>
    /// Almacena el tag del último suelo tocado.
    /// </summary>
    private string groundHitTag;

    private void Awake() {
        wheelHit = new WheelHit();
    }

    private void Start() {
        InvokeRepeating("GroundHit", 0, 0.1f);
    }

    private void GroundHit() {
        groundHitTag = null;
        for (int i = 0; i < wheels.Length; i++) {
            if (wheels[i].isGrounded) {
                wheels[i].GetGroundHit(out wheelHit);
                if (groundHitTag == null) {
                    groundHitTag = wheelHit.collider.tag;
                }
                else {
                    if (!groundHitTag.Equals(wheelHit.collider.tag)) {
                        groundHitTag = string.Empty;
                    }
                }
            }
        }
    }

    private void FixedUpdate() {
        int onWheels = 0;
        for (int i = 0; i < wheels.Length; i++) {
            if (wheels[i].isGrounded) {
                onWheels++;
            }
        }
        State newState;
        if (onWheels == 0) {
            newState = State.OnAir;
        }
        else if (onWheels < wheels.Length) {
            newState = State.Unstable;
        }
        else {
            newState = State.OnGround;
            lastGroundedTag = groundHitTag;
        }
        if (newState != state) {
            state = newState;
            if (StateChange != null) {
                StateChange(state);
            }
        }
    }
}
