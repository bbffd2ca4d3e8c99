using System;
using UnityEngine;

/// <summary>
/// Este componente se utiliza para realizar el movimiento del objeto.
/// </summary>
public class PlayerMovement : PlayerBase {

    /// <summary>
    /// Indica si el objeto está en fuego extremo.
    /// </summary>
    public bool inTurbo { get; private set; }

    /// <summary>
    /// Indica que el objeto ha terminado la ruta.
    /// </summary>
    public bool finished { get; private set; }



    /// <summary>
    /// Indica que el objeto ha utilizado un fuego especial.
    /// </summary>
    public Action<bool, float> special { get; set; }

    /// <summary>
    /// Indica que el objeto uso un recurso.
    /// </summary>
    public Action springActive { get; set; }

    /// <summary>
    /// Indica la magnitud de la velocidad del objeto.
    /// </summary>
    public float velocityMagnitude { get; private set; }

    /// <summary>
    /// Indica si el objeto está en estado de daño. 
    /// </summary>
    public bool inDamage { get; private set; }



    /// <summary>
    /// Fuerza inicial que se le da al objeto.
    /// </summary>
    [SerializeField]
    private float initialForce;

    public Action initialImpulse;

    /// <summary>
    /// Tiempo de espera para activar la fuerza inicial.
    /// </summary>
    [SerializeField]
    private float initialImpulseDelay;

    public Action initialImpulseDelayed;

    /// <summary>
    /// Fuerza de movimiento.
    /// </summary>
    [SerializeField]
    private float force;

    /// <summary>
    /// Fuerza de movimiento en modo turbo.
    /// </summary>
    [SerializeField]
    private float turboForce;

    /// <summary>
    /// Tiempo de duración del modo turbo.
    /// </summary>
    [SerializeField]
    private float turboTime;

    /// <summary>
    /// Velocidad adicional cuando se está en modo turbo.
    /// </summary>
    [SerializeField]
    private float turboPlusSpeed;

    /// <summary>
    /// Tiempo de duración de la carga especial.
    /// </summary>
    [SerializeField]
    private float specialTime;

    /// <summary>
    /// Punto donde se encuentra el cetro de gravedad del objeto.
    /// </summary>
    [SerializeField]
    private Vector3 centerOfMass;

    /// <summary>
    /// Tiempo para restaurar la posición del objeto cuando ya no se mueve.
    /// </summary>
    [SerializeField]
    private float repositionTime;

    public Action impulse;

    public Action<bool> turbo;

    public Action finish;

    private delegate void FixedUpdateDelegate();
    private FixedUpdateDelegate fixedUpdateDelegate;

    [SerializeField]
    private AnimationCurve curve;

    public Action repositionImpulse;
    public Action<bool> loopImpulse { get; set; }
    private Vector3 smoothVelTurbo;

    public bool inLoopImpulse { get; private set; }

    public float maxVel { get; private set; }

    /// <summary>
    /// Desplazamiento inicial hacia adelante (en el eje Z) del objeto.
    /// </summary>
    [SerializeField] float desclock = 0;

    private void Awake() {

        fixedUpdateDelegate = FixedUpdateNormal;

        GM.finishGame += OnFinish;
        playerFall.repositioned += () => {
            CancelTurbo();
            if (GM.instance.mainPlayer == this) {
                fixedUpdateDelegate = FixedUpdateReposition;
                enabled = true;
            }
            else {
                ApplyImpulse();
                if (repositionImpulse != null) {
                    repositionImpulse();
                }
            }
        };
        playerFall.frontCollision += (collision) => {
            CancelTurbo();
            CancelInvoke("ApplyImpulse");
            inDamage = true;
            enabled = false;
        };
        playerFall.fallen += () => {
            CancelTurbo();
            CancelInvoke("ApplyImpulse");
            inDamage = true;
            enabled = false;
            rigidbody.velocity = Vector3.zero;
        };
        turbo += (active) => {
            inTurbo = active;
        };
        special += (active, duration) => {
            properties.inSpecial = active;
        };
        powerUps.UsePowerUp += (power) => {
            switch (power) {
                case PowerUps.Gold:
                    UseSpecial();
                    break;
                case PowerUps.Turbo:
                    UseTurbo();
                    break;
            }
        };
    }

    private void Start() {
        rigidbody.centerOfMass = centerOfMass;
        enabled = false;

        transform.position += Vector3.forward*desclock;

        GM.startGame += OnStartGame;
    }

    private void OnStartGame() {
        Invoke("ApplyInitialImpulse", initialImpulseDelay);
        if (initialImpulse != null) {
            initialImpulse();
        }
    }

    private void OnFinish() {
        if (!GM.instance.isMainPlayer(transform)) {
            return;
        }
        finished = true;
        if(finish!= null) {
            finish();
        }
        fixedUpdateDelegate = FixedUpdateFinish;
        properties.finalPosition = properties.position;
        if (IsInvoking("CancelTurbo")) {
            CancelInvoke("CancelTurbo");
        }
        if (IsInvoking("CancelImpulse")) {
            CancelInvoke("CancelImpulse");
        }
    }

    /// <summary>
    /// Se aplica el impulso inicial.
    /// </summary>
    private void ApplyInitialImpulse() {
        enabled = true;
        rigidbody.velocity = Vector3.forward * initialForce;
        inDamage = false;
        if (initialImpulseDelayed != null) {
            initialImpulseDelayed();
        }
    }

    private void ApplyImpulse() {
        rigidbody.velocity = Vector3.forward * force;
        if (impulse != null) {
            impulse();
        }
        inDamage = false;
        enabled = true;
    }

    /// <summary>
    /// Actualización en un fotograma de física.
    /// </summary>
    private void FixedUpdate() {
        fixedUpdateDelegate();
    }

    /// <summary>
    /// Método llamado por cada actualización de física durante el movimiento normal.
    /// </summary>
    private void FixedUpdateNormal() {
        if (!rigidbody.useGravity) {
            rigidbody.useGravity = true;
        }
        maxVel = curve.Evaluate(groundHit.angle);

        if (GM.instance.isMainPlayer(transform)) {
            maxVel += maxVel * ((int)(DistanceCounter.distance * 0.001f) * GM.instance.plusSpeedForDistance * 0.01f);
        }
            
        maxVel -= Mathf.Clamp(properties.distanceFromMain * 0.2f, -0.5f, 4);
        Vector3 vel = rigidbody.velocity;
        Vector3 targetVel = vel.normalized * maxVel;
        rigidbody.velocity = (targetVel - vel) * Time.fixedDeltaTime * 5 + vel;

        velocityMagnitude = vel.magnitude;

        if (velocityMagnitude < 0.5f || vel.z < 0) {
            rigidbody.velocity = Vector3.forward;
            velocityMagnitude = 1;
        }
    }

    /// <summary>
    /// Método llamado en una actualización de física cuando el objeto ha terminado la ruta.
    /// </summary>
    private void FixedUpdateFinish() {
        if (!rigidbody.useGravity) {
            rigidbody.useGravity = true;
        }
        velocityMagnitude = rigidbody.velocity.magnitude;
    }

    /// <summary>
    /// Método llamado en una actualización de física cuando se está restaurando la posición del objeto.
    /// </summary>
    private void FixedUpdateReposition() {
        if (!rigidbody.useGravity) {
            rigidbody.useGravity = true;
        }
        velocityMagnitude = rigidbody.velocity.magnitude;
        if (GM.canPause) {
            if (Mouse.GetTouch.state == TouchPhase.Began) {
                rigidbody.isKinematic = false;
                powerUps.Turbo();
                collider.enabled = false;

                Invoke("ReactivateCollider", 3f);
            }
        }
    }

    private void ReactivateCollider() {
        collider.enabled = true;
        rigidbody.centerOfMass = centerOfMass;
    }

    /// <summary>
    /// Método llamado en una actualización de física cuando el objeto está en estado de fuego extremo.
    /// </summary>
    private void FixedUpdateTurbo() {
        if (rigidbody.useGravity) {
            rigidbody.useGravity = false;
        }
        float constYDist = 4;
        Vector3 pos = rigidbody.position;
        float groundY = float.MinValue;

        RaycastHit[] hits = Physics.SphereCastAll(
            rigidbody.position + Vector3.back * 5 + Vector3.down * 2,
            2,
            Vector3.forward,
            10,
            groundHit.layer);
        if (hits != null) {
            for (int i = 0; i < hits.Length; i++) {
                if (hits[i].point.y > groundY) {
                    groundY = hits[i].point.y;
                    pos.y = groundY + constYDist;
                }
            }    
        }

        maxVel = (curve.Evaluate(0) + turboPlusSpeed) * Time.fixedDeltaTime;
        pos.z += maxVel;
        rigidbody.MovePosition(Vector3.SmoothDamp(rigidbody.position, pos, ref smoothVelTurbo, Time.fixedDeltaTime * 10));

        velocityMagnitude = rigidbody.velocity.magnitude;
    }

    /// <summary>
    /// Método llamado en una actualización de física cuando el objeto está en un impulso de salto.
    /// </summary>
    private void FixedUpdateImpulse() {
        if (!rigidbody.useGravity) {
            rigidbody.useGravity = true;
        }
        velocityMagnitude = rigidbody.velocity.magnitude;
    }

    /// <summary>
    /// Método llamado cuando el objeto atraviesa un TRIGGER.
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other) {
        switch (other.tag) {
            case "Impulse":
                //Salto
                Vector3 size = ((BoxCollider)other).size;
                float height = size.y;
                float impulse = 30 * height;
                fixedUpdateDelegate = FixedUpdateImpulse;
                
                Vector3 launchPos = groundHit.lastGroundPoint + Vector3.up;
                Vector3 diff = transform.position - launchPos;
                rigidbody.position = transform.position = launchPos;
                properties.character.transform.localPosition = diff + properties.characterOPos;
                LeanTween.moveLocalY(properties.character, inTurbo ? -0.5f : properties.characterOPos.y, 0.2f)
                    .setEase(LeanTweenType.easeOutQuad);
                rigidbody.velocity = Vector3.forward * impulse;
                if (IsInvoking("CancelImpulse")) {
                    CancelInvoke("CancelImpulse");
                }
                float time = height * 1.4f;
                Invoke("CancelImpulse", time);
                inLoopImpulse = true;
                if(loopImpulse != null) {
                    loopImpulse(true);
                }
                if (GM.instance.isMainPlayer(transform)) {
                    if (GM.zoom != null) {
                        GM.zoom(1.5f, 1);
                    }
                }
                break;
            case "Special":
                UseSpecial();
                break;
            case "Turbo":
                UseTurbo();
                break;
            case "Spring":
                if (inTurbo) {
                    break;
                }
                Spring spring = other.gameObject.GetComponent<Spring>();
                if (spring != null) {
                    spring.Activate();
                    Vector3 vel = rigidbody.velocity;
                    vel.y = spring.force;
                    rigidbody.velocity = vel;
                    if (springActive != null) {
                        springActive();
                    }
                }
                break;
            case "FinishLine":
                if(this == GM.instance.mainPlayer) {
                    GM.finishGame();
                }
                break;
        }
    }

    /// <summary>
    /// Utilizado para utilizar el fuego.
    /// </summary>
    private void UseTurbo() {
        playerJump.enabled = false;
        if (IsInvoking("CancelImpulse")) {
            fixedUpdateDelegate = FixedUpdateImpulse;
        }
        else {
            rigidbody.velocity = Vector3.forward * turboForce;
            fixedUpdateDelegate = FixedUpdateTurbo;
        }
        if (turbo != null) {
            turbo(true);
        }
        if (IsInvoking("CancelTurbo")) {
            CancelInvoke("CancelTurbo");
        }
        Invoke("CancelTurbo", turboTime);
    }

    /// <summary>
    /// Utilizado para dejar de utilizar el fuego.
    /// </summary>
    private void CancelTurbo() {
        playerJump.enabled = true;
        if (IsInvoking("CancelTurbo")) {
            CancelInvoke("CancelTurbo");
        }
        if (turbo != null) {
            turbo(false);
        }
        LeanTween.moveLocalY(properties.character, properties.characterOPos.y, 0.2f);
        if (IsInvoking("CancelImpulse")) {
            fixedUpdateDelegate = FixedUpdateImpulse;
        }
        else {
            fixedUpdateDelegate = FixedUpdateNormal;
        }
    }

    /// <summary>
    /// Utilizado para usar el especial.
    /// </summary>
    private void UseSpecial() {
        if (IsInvoking("RemoveSpecial")) {
            CancelInvoke("RemoveSpecial");
        }
        if (special != null) {
            special(true, specialTime);
        }
        Invoke("RemoveSpecial", specialTime);
    }

    /// <summary>
    /// Utilizado en el método de invocación para eliminar el especial.
    /// </summary>
    private void RemoveSpecial() {
        if (special != null) {
            special(false, 0);
        }
    }

    /// <summary>
    /// Utilizado en el método de invocación para cancelar un impulso de salto.
    /// </summary>
    private void CancelImpulse() {
        if (inTurbo) {
            fixedUpdateDelegate = FixedUpdateTurbo;
        }
        else {
            fixedUpdateDelegate = FixedUpdateNormal;
        }
        LeanTween.moveLocalY(properties.character, properties.characterOPos.y, 0.2f);
        inLoopImpulse = false;
        if (loopImpulse != null) {
            loopImpulse(false);
        }
    }
}
