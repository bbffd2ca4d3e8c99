using UnityEngine;

public class PlayerPowerUps : PlayerBase
{
    #region private vars
    /// <summary>
    /// If is in the main player
    /// </summary>
    private bool isMainPlayer;

    /// <summary>
    /// Time to wait to instantiate the Wave power up obj.
    /// </summary>
    [Range(0f, 5f), SerializeField]
    private float delayWave;
    #endregion

    #region Events

    public System.Action<PowerUps> UsePowerUp { get; set; }

    #endregion

    #region Unity methods
    private void Start()
    {
        isMainPlayer = GM.instance.isMainPlayer(transform);
    }

	//Cheat temporary code for wave
    private void Update()
    {
        if (isMainPlayer)
        {
            if (Input.GetKeyDown(KeyCode.F))
            {
                Wave();
            }
            if (Input.GetKeyDown(KeyCode.G))
            {
                Wave();
            }
            if (Input.GetKeyDown(KeyCode.H))
            {
                Wave();
            }
        }
    }
    #endregion

    #region PowerUps methods
    public void Gold()
    {
        if (UsePowerUp != null)
        {
            UsePowerUp(PowerUps.Gold);
        }
    }

    /// <summary>
    /// Power up wave, thats defeat the guards.
    /// </summary>
    public void Wave()
    {
        if (UsePowerUp != null)
        {
            UsePowerUp(PowerUps.Wave);
        }
        Invoke("CreateWaveObj", delayWave);
    }

    public void Turbo()
    {
        if (UsePowerUp != null)
        {
            UsePowerUp(PowerUps.Turbo);
        }
    }
    #endregion

    /// <summary>
    /// Create the wave obj to be able to collide with the guards and defeat then.
    /// </summary>
    private void CreateWaveObj()
    {
        GameObject wave = Instantiate(GM.instance.powerUpWave, transform.position, Quaternion.identity) as GameObject;

        Physics.IgnoreCollision(collider, wave.collider);
    }
}
