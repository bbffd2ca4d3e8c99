using System;
using UnityEngine;

/// <summary>
/// Este componente se utiliza par apermitir el salto del objeto.
/// </summary>
public class PlayerJump : PlayerBase {
    
    /// <summary>
    /// El número de saltos en el aire que es posible realizar.
    /// </summary>
    public int airJumps { get; private set; }

    /// <summary>
    /// Método llamado cuando se realiza un salto.
    /// </summary>
    public Action<bool> jump { get; set; }

    /// <summary>
    /// Evento llamado cuando el jugador está cayendo.
    /// </summary>
    public Action falling { get; set; }

    /// <summary>
    /// Indica si el jugador está cayendo.
    /// </summary>
    public bool isFalling { get; private set; }



    /// <summary>
    /// Indica si el objeto está en el aire.
    /// </summary>
    private bool onAir;

    /// <summary>
    /// Fuerza de salto del objeto.
    /// </summary>
    [Range(0, 50)]
    [SerializeField]
    private float jumpForce;

    /// <summary>
    /// Fuerza de salto en el aire.
    /// </summary>
    [SerializeField]
    [Range(0, 50)]
    private float airJumpForce;

    /// <summary>
    /// Tiempo de espera para reutilizar los saltos.
    /// </summary>
    [Range(0, 1)]
    [SerializeField]
    private float reactivationDelay;

    /// <summary>
    /// Indica si se está tocando la pantalla.
    /// </summary>
    private bool touching;

    private delegate void UpdateDelegate();
    private UpdateDelegate updateDelegate;

    /// <summary>
    /// Número de saltos desde el suelo realizados.
    /// </summary>
    private int totalSingleJumps;

    /// <summary>
    /// Número de saltos en el aire realizados.
    /// </summary>
    private int totalDoubleJumps;

    private void Awake() {
        wheelsGrounded.StateChange += OnWheelsGrounded;
        airJumps = 1;

        updateDelegate = UpdateAI;

        GM.startGame += () => {
            enabled = true;
            if(GM.instance.mainPlayer == playerMovement) {
                updateDelegate = UpdateNormal;
            }
            else {
                updateDelegate = UpdateAI;
            }
        };
        playerMovement.finish += () => {
            updateDelegate = UpdateFinish;
        };
        playerFall.frontCollision += (collision) => {
            enabled = false;
        };
        playerFall.fallen += () => {
            enabled = false;
        };
        playerMovement.repositionImpulse += () => {
            Invoke("Reactivate", reactivationDelay * 2);
        };
    }

    private void Update() {
        updateDelegate();
        if (onAir) {
            if (rigidbody.velocity.y < 0 && !isFalling) {
                isFalling = true;
                if (falling != null) {
                    falling();
                }
            }
        }        
    }

    /// <summary>
    /// Método llamado cuando el objeto es el jugador principal.
    /// </summary>
    private void UpdateNormal() {

        if (playerMovement.inLoopImpulse) {
            return;
        }

        if (Input.GetKeyDown(KeyCode.UpArrow) || 
            Input.GetKeyDown(KeyCode.W) ||
            Input.GetKeyDown(KeyCode.Space)) {
            Jump();
        }

        if (touching) {
            touching = Input.touchCount != 0;
        }
        else {
            for (int i = 0; i < Input.touches.Length; i++) {
                if (Input.touches[i].tapCount > 0) {
                    if (!Mouse.TouchedAnything()) {
                        touching = true;
                        Jump();
                        break;
                    }                    
                }
            }   
        }
    }

    /// <summary>
    /// Método llamado cuando el objeto ha terminado la ruta.
    /// </summary>
    private void UpdateFinish() {

    }

    /// <summary>
    /// Método llamado cuando se está en ejecución el modo AI.
    /// </summary>
    private void UpdateAI() {
        
    }

    /// <summary>
    /// Método llamado en una actualización de física.
    /// </summary>
    private void FixedUpdate() {
        if (onAir) {
            if (!playerMovement.inTurbo) {
                if (rigidbody.velocity.y < 0) {
                    if (rigidbody.velocity.y > -30) {
                        rigidbody.velocity += Vector3.up * rigidbody.velocity.y * Time.fixedDeltaTime * 5;
                    }
                }
            }
        }
    }

    

    /// <summary>
    /// Utilizado para indicar que se realice un salto.
    /// </summary>
    public void Jump() {
        if (playerMovement.inTurbo) {
            return;
        }
        if (airJumps > 0) {
            airJumps--;
        }
        else {
            return;
        }

        if (jump != null)
            jump(onAir);

        if (onAir) {

            if (GM.instance.isMainPlayer(transform)) {
                if (GM.zoom != null) {
                    GM.zoom(1.5f, 0.2f);
                }
            }

            totalDoubleJumps++;

            if (totalDoubleJumps == 30 && GM.instance.isMainPlayer(transform)) {
                Social.ReportProgress("ACHIEVEMENT_ID_DOUBLE_JUMPS", 100, (bool success) => {
                });
            }
        }
        else {
            totalSingleJumps++;
            if (totalSingleJumps == 30 && GM.instance.isMainPlayer(transform)) {
                Social.ReportProgress("ACHIEVEMENT_ID_SINGLE_JUMPS", 100, (bool success) => {
                });
            }
        }
        Vector3 vel = rigidbody.velocity;
        vel.y = onAir ? airJumpForce : jumpForce;
        rigidbody.velocity = vel;
        enabled = false;
        Invoke("Reactivate", reactivationDelay);
    }

    /// <summary>
    /// Utilizado para activar nuevamente el objeto y permitir realizar una acción.
    /// </summary>
    public void Reactivate() {
        enabled = true;
    }

    

    /// <summary>
    /// Evento llamado cuando cambia el estado de las ruedas.
    /// </summary>
    /// <param name="wheelsState"></param>
    private void OnWheelsGrounded(WheelsGrounded.State wheelsState) {
        onAir = wheelsState == WheelsGrounded.State.OnAir;
        if (!onAir) {
            isFalling = false;
            airJumps = 2;
        }
    }
}
