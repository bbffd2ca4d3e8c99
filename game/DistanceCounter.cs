/*
 * Tracks how far the main player has moved along z since Start, shows it in thousands and keeps
 * the largest value in distanceMax. Updates stop on a front collision or a fall and resume half a
 * second after repositioning.
 */
using UnityEngine;
public class DistanceCounter : MonoBehaviour {
    [SerializeField] private TextMesh number;
    [SerializeField] private TextMesh scale;

    public static float distance{
        get;private set;
    }
    public static float distanceMax{
        get;private set;
    }
    private Transform player;
    private float oPos;



    void Start () {
        number.text = "0";


        distanceMax = -1;

        player = GM.instance.mainPlayer.transform;
        GM.instance.mainPlayer.properties.startPos = player.position;

        PlayerFallCheck pfc = GM.instance.mainPlayer.playerFall;

        pfc.frontCollision += delegate {
            enabled = false;
        };
        pfc.fallen += delegate {
            enabled = false;
        };
        pfc.repositioned += delegate {
            Invoke("Reenable", 0.5f);
        };
        oPos = player.position.z;
    }

    void Reenable () {
        enabled = true;
    }

    void LateUpdate () {
        
        Vector3 pos = player.position;
        float dist = pos.z - oPos;
        distance = dist;


        if(dist > distanceMax)
        {
            distanceMax = dist;
        }

        // Example: a distance of 1500 shows as 1.50, since N gives two decimals.
        number.text = (dist / 1000).ToString("N");



    }
}
