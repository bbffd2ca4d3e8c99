using UnityEngine;
using System;

/// <summary>
/// Este componente se utiliza para verificar si el objeto ha colisionado con el suelo y en dirección opuesta, de este modo determina
/// un estado de caída.
/// También detecta cuando la plataforma a colisionado con el objeto desligado de la fórmula de verificación.
/// </summary>
public class PlayerFallCheck : PlayerBase {

    /// <summary>
    /// Tiempo en el que se vuelve a colocar el objeto luego de no moverse.
    /// </summary>
    [Range(0, 5)]
    [SerializeField]
    private float repositionTime;

    /// <summary>
    /// Distancia a la que se asume que el suelo sobre el que está el objeto es aceptable como para verificar su estado de caída.
    /// </summary>
    [Range(0, 5)]
    [SerializeField]
    private float detectDistance;

    /// <summary>
    /// Distancia a la que aplica un impulso para restablecer los giros del objeto.
    /// </summary>
    [SerializeField]
    private float repositionDistance;

    /// <summary>
    /// Verifica si el objeto está en estado de caída.
    /// </summary>
    public bool isFallen { get; private set; }

    /// <summary>
    /// Indica que el objeto ha caído.
    /// </summary>
    public Action fallen { get; set; }

    /// <summary>
    /// Indica que el objeto ha sido restaurado luego de caer.
    /// </summary>
    public Action repositioned { get; set; }

    /// <summary>
    /// Indica que el objeto ha colisionado por el frente.
    /// </summary>
    public Action<Collision> frontCollision { get; set; }

    /// <summary>
    /// Indica si el objeto se está restaurando para evitar detección de caída.
    /// </summary>
    private bool repositioning;

    /// <summary>
    /// Almacena el punto de restauración.
    /// </summary>
    private Vector3 repositionPoint;

    private void Awake() {
        enabled = false;
        GM.startGame += () => { enabled = true; };
        wheelsGrounded.StateChange += WheelsChanged;
        InvokeRepeating("Verify", 0, 0.25f);
    }

    /// <summary>
    /// Se verifica cada cuarto de segundo si el objeto está en estado de caída.
    /// </summary>
    private void Verify() {
        if (groundHit.distance > detectDistance) {
            isFallen = false;
        }
        else {
            if (repositioning) {
                if(transform.up.y > 0.8f) {
                    isFallen = false;
                    repositioning = false;

                    CancelInvoke("Reposition");
                }
            }
            else if (transform.up.y < 0.75f && !IsInvoking("Reposition")) {
                isFallen = true;
                repositioning = true;
                Invoke("Reposition", repositionTime);
            }
            return;
        }
    }

    /// <summary>
    /// Se restaura la posición y el giro del objeto.
    /// </summary>
    private void Reposition() {
        rigidbody.velocity = Vector3.zero;

        Transform near = null;

        Vector3 desire = repositionPoint;

        var respawnPoints = GM.instance.respawnPoints;

        float distance = float.MaxValue;
        for(int i = 0; i < respawnPoints.Count; i++) {
            var rp = respawnPoints[i];
            if (rp.position.z < transform.position.z) {
                float actual = Vector3.Distance(rp.position, transform.position);
                if (actual < distance) {
                    distance = actual;
                    near = rp;
                }
            }
        }

        if(near == null) {
            distance = float.MaxValue;
            for (int i = 0; i < respawnPoints.Count; i++) {
                var rp = respawnPoints[i];
                float actual = Vector3.Distance(rp.position, transform.position);
                if (actual < distance) {
                    distance = actual;
                    near = rp;
                }
            }
        }
            

        if (near != null) {
            desire = new Vector3(transform.position.x, near.position.y, near.position.z);
        }

        properties.endPos = transform.position;        

        //RaycastToGround
        RaycastHit hit;
        if (Physics.Raycast(desire + Vector3.up * 2, Vector3.down, out hit, 10, groundHit.layer)) {
            desire = hit.point + Vector3.up * 1.25f;
        }

        if (GM.instance.isMainPlayer(transform)) {
            rigidbody.isKinematic = true;
        }
        transform.rotation = rigidbody.rotation = Quaternion.identity;
        transform.position = rigidbody.position = desire;
        repositioning = false;
        isFallen = false;

        if (repositioned != null) {
            repositioned();
        }
    }

    /// <summary>
    /// Evento llamado cuando el objeto colisiona con otro elemento físico del juego y lo restaura.
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter(Collision collision) {
        if(collision.contacts.Length == 0) {
            return;
        }
        if (IsInvoking("Reposition")) {
            return;
        }

        for(int i = 0; i < wheelsGrounded.wheels.Length; i++) {
            if(collision.contacts[0].thisCollider == wheelsGrounded.wheels[i] ||
                collision.contacts[0].otherCollider == wheelsGrounded.wheels[i]) {
                return;
            }
        }
        Vector3 relative = transform.InverseTransformDirection(collision.contacts[0].normal);
        float dz = relative.z;

        if (dz < 0) {
            dz = -dz;
        }
        float dy = relative.y;
        if (dy < 0) {
            dy = -dy;
        }
        if(dz > dy) {
            if (GM.instance.isMainPlayer(transform)) {
                if (GM.cameraShake != null) {
                    GM.cameraShake();
                }
            }
            if (frontCollision != null) {
                frontCollision(collision);
            }

            if(wheelsGrounded.state == WheelsGrounded.State.OnGround)
                repositionPoint = rigidbody.position;

            Invoke("Reposition", repositionTime);
        }
    }

    /// <summary>
    /// Detecta cuando el objeto ha salido de una zona para restaurar su posición.
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other) {
        switch (other.tag) {
            case "Wave":                
                if (fallen != null) {
                    fallen();
                }
                repositionPoint = rigidbody.position;
                Invoke("Reposition", repositionTime);
                break;
            case "Out":
                if (IsInvoking("Reposition")) {
                    return;
                }
                if (fallen != null) {
                    fallen();
                }
                Invoke("Reposition", repositionTime);
                break;
        }
    }

    /// <summary>
    /// Evento llamado cuando cambia el estado de las ruedas (en suelo o aire).
    /// </summary>
    /// <param name="wheelsState"></param>
    private void WheelsChanged(WheelsGrounded.State wheelsState) {
        if (wheelsState == WheelsGrounded.State.OnAir) {
            repositionPoint = rigidbody.position;
        }
    }

    private void OnDrawGizmos() {
        Gizmos.color = transform.up.y > 0.75f ? Color.blue : Color.red;
        Gizmos.DrawRay(transform.position, transform.up);
    }
}
