/*
 * Plays a scripted camera intro and then hands control to the countdown and game start through
 * delegates on GM. Awake subscribes Intro and IntroCancel to GM's intro events. Intro either
 * chains the race sequences and the presentation along spline tracks, or moves both cameras along
 * the escape track. It then schedules EndAnim, which fires GM.countdown or, if nothing listens,
 * starts the game after three seconds. IntroCancel stops the tweens and pending invokes, snaps the
 * camera to the end of the active track and continues the same way.
 */
using UnityEngine;

/// <summary>
/// This class represents the animation that is played since the loading scene until the player can give input and move.
/// </summary>
public class IntroAnimation : MonoBehaviour
{
    #region public
    /// <summary>
    /// Selects the branch Intro plays: Race runs sequences and then presentation; Escape runs the
    /// escape track on both cameras.
    /// </summary>
    public enum Type { Race, Escape }

    public GameObject gameCamera;
    /// <summary>
    /// Played back to back in Race mode, each one starting after the previous one's time plus 0.01
    /// seconds.
    /// </summary>
    public AnimationSequence[] sequences;
    public AnimationSequence presentation; 
    public AnimationSequence escape;
    #endregion

    #region private
    /// <summary>
    /// Read from GM in Start; Intro and IntroCancel use it in Escape mode, so they rely on Start
    /// having run first.
    /// </summary>
    private Transform cameraEscape;
    [SerializeField]
    private Type presentationType = Type.Escape;
    #endregion

    #region protected
    private void Awake()
    {
        GM.introAnimation += Intro;
        GM.introAnimationCancel += IntroCancel;

        // Publishes the inspector choice so other code that reads GM.raceType sees the same mode
        // as this component.
        GM.raceType = presentationType;
    }

    private void Start()
    {
        cameraEscape = GM.cameraEscape;
    }

    private void Intro()
    {
        if (GM.introAnimationStart != null)
        {
            GM.introAnimationStart();
        }

        // Running delay in seconds. For sequences of 2 and 3 seconds, the second starts at 2.01,
        // the presentation at 5.02, and EndAnim fires at 5.03 plus the presentation time.
        float time = 0;

        if (presentationType == Type.Race)
        {
            //Sequências antes de chegar na parte da apresentação
            for (int i = 0; i < sequences.Length; i++)
            {
                AnimationSequence sequence = sequences[i];

                // The position tween and the 0..1 value tween share duration, easing and delay, so
                // the look target sampled on the look spline keeps pace with the camera's progress
                // along its track.
                LeanTween.moveSpline(gameCamera, GetPositionsInOrder(sequence.cameraTrack), sequence.time).setEase(LeanTweenType.easeInOutSine).setDelay(time);

                // Each iteration builds its own spline, and the delegate captures that one.
                LTSpline splineLook = new LTSpline(GetPositionsInOrder(sequence.cameraLookTrack));
                LeanTween.value(gameObject, delegate(float t) { gameCamera.transform.LookAt(splineLook.point(t)); }, 0f, 1f, sequence.time).setEase(LeanTweenType.easeInOutSine).setDelay(time);

                time += sequence.time + 0.01f;
            }

            //Sequência da apresentação
            if (presentation != null && presentation.cameraTrack != null)
            {
                // Presentation callbacks fire at the moment the presentation track begins.
                this.Invoke("PresentPlayers", time);

                LeanTween.moveSpline(gameCamera, GetPositionsInOrder(presentation.cameraTrack), presentation.time).setEase(LeanTweenType.linear).setDelay(time);

                LTSpline splineLook = new LTSpline(GetPositionsInOrder(presentation.cameraLookTrack));
                LeanTween.value(gameObject, delegate(float t) { gameCamera.transform.LookAt(splineLook.point(t)); }, 0f, 1f, presentation.time).setEase(LeanTweenType.linear).setDelay(time);

                time += presentation.time + 0.01f;
            }
        }
        else
        {
			// Both cameras follow the same path with the same easing and no delay, so they move
			// together.
			LeanTween.moveSpline(cameraEscape.gameObject, GetPositionsInOrder(escape.cameraTrack), escape.time).setEase(LeanTweenType.easeInSine);
			LeanTween.moveSpline(gameCamera, GetPositionsInOrder(escape.cameraTrack), escape.time).setEase(LeanTweenType.easeInSine);

			LTSpline splineLook = new LTSpline(GetPositionsInOrder(escape.cameraLookTrack));
			LeanTween.value(cameraEscape.gameObject, delegate(float t) { cameraEscape.LookAt(splineLook.point(t)); }, 0f, 1f, escape.time).setEase(LeanTweenType.easeInSine);
			LeanTween.value(gameCamera.gameObject, delegate(float t) { gameCamera.transform.LookAt(splineLook.point(t)); }, 0f, 1f, escape.time).setEase(LeanTweenType.easeInSine);

			// EndAnim is scheduled at half the escape duration, so the countdown starts while the
			// cameras are still moving.
			time = escape.time * 0.5f;
		}

        this.Invoke("EndAnim", time);
    }

    /// <summary>
    /// If nothing subscribes to GM.countdown, the game start is delayed by a fixed three seconds
    /// instead.
    /// </summary>
    private void EndAnim()
    {
        if(GM.countdown != null)
        {
            GM.countdown();
        }
        else
        {
            this.Invoke("EndCountdown", 3f);
        }
    }

    private void PresentPlayers()
    {
        if (GM.presetPlayers != null)
        {
            GM.presetPlayers();
        }
    }

    private void EndCountdown()
    {
        if (GM.startGame != null)
        {
            GM.startGame();
        }
    }

    /// <summary>
    /// The Race look-at tweens were registered on this gameObject, so cancelling gameCamera alone
    /// would leave them running.
    /// </summary>
    private void IntroCancel()
    {
        LeanTween.cancel(gameCamera);
        LeanTween.cancel(gameObject);
        if (presentationType == Type.Escape)
        {
            LeanTween.cancel(cameraEscape.gameObject);
        }

        // Stops the scheduled callbacks so that presentation and the countdown do not fire a
        // second time after the skip.
        if (IsInvoking("PresentPlayers"))
        {
            CancelInvoke("PresentPlayers");
        }
        if (IsInvoking("EndAnim"))
        {
            CancelInvoke("EndAnim");
        }

        // In Race mode the camera snaps to the end of presentation, not to the last of sequences,
        // so presentation and both of its tracks must be set and each must have at least one
        // child.
        AnimationSequence track = (presentationType == Type.Escape) ? escape : presentation;
        Vector3[] path = GetPositionsInOrder(track.cameraTrack);
        Vector3[] lookPath = GetPositionsInOrder(track.cameraLookTrack);

        gameCamera.transform.position = path[path.Length - 1];
        gameCamera.transform.LookAt(lookPath[lookPath.Length - 1]);

        if (GM.countdown != null)
        {
            GM.countdown();
        }
        else
        {
            this.Invoke("EndCountdown", 3f);
        }
    }
	#endregion

    #region Debug
    /// <summary>
    /// Draws each track in the editor. Red is the camera spline, blue is the look spline, faded
    /// lines join the first two and last two points, and green lines join the camera point to its
    /// look point at t = 0, 0.25, 0.5, 0.75 and 1. Each track needs at least two children for the
    /// pos[1] index.
    /// </summary>
    void OnDrawGizmos()
    {
        for (int i = 0; i < sequences.Length; i++)
        {
            AnimationSequence sequence = sequences[i];

            if (sequence == null)
            {
                continue;
            }
            if (sequence.cameraTrack == null)
            {
                continue;
            }

            Gizmos.color = Color.red;

            Vector3[] pos = GetPositionsInOrder(sequence.cameraTrack);
            LTSpline spline = new LTSpline(GetPositionsInOrder(sequence.cameraTrack));
            spline.gizmoDraw();

            Gizmos.color = Color.red * 0.25f;

            Gizmos.DrawLine(pos[0], pos[1]);
            Gizmos.DrawLine(pos[pos.Length - 1], pos[pos.Length - 2]);

            if (sequence.cameraLookTrack == null)
            {
                continue;
            }

            Gizmos.color = Color.blue;

            pos = GetPositionsInOrder(sequence.cameraLookTrack);
            LTSpline lookSpline = new LTSpline(pos);
            lookSpline.gizmoDraw();

            Gizmos.color = Color.blue * 0.25f;

            Gizmos.DrawLine(pos[0], pos[1]);
            Gizmos.DrawLine(pos[pos.Length - 1], pos[pos.Length - 2]);

            Gizmos.color = Color.green;

            // The 1.01 bound lets t reach 1 despite float rounding in the 0.25 steps.
            for (float inter = 0f; inter <= 1.01f; inter += 0.25f)
            {
                Gizmos.DrawLine(spline.point(inter), lookSpline.point(inter));
            }
        }

        if (presentation != null && presentation.cameraTrack != null)
        {
            Gizmos.color = Color.red;

            Vector3[] pos = GetPositionsInOrder(presentation.cameraTrack);
            LTSpline spline = new LTSpline(pos);
            spline.gizmoDraw();

            Gizmos.color = Color.red * 0.25f;

            Gizmos.DrawLine(pos[0], pos[1]);
            Gizmos.DrawLine(pos[pos.Length - 1], pos[pos.Length - 2]);

            if (presentation.cameraLookTrack != null)
            {
                Gizmos.color = Color.blue;

                pos = GetPositionsInOrder(presentation.cameraLookTrack);
                LTSpline lookSpline = new LTSpline(pos);
                lookSpline.gizmoDraw();

                Gizmos.color = Color.blue * 0.25f;

                Gizmos.DrawLine(pos[0], pos[1]);
                Gizmos.DrawLine(pos[pos.Length - 1], pos[pos.Length - 2]);

                Gizmos.color = Color.green;

                for (float inter = 0f; inter <= 1.01f; inter += 0.25f)
                {
                    Gizmos.DrawLine(spline.point(inter), lookSpline.point(inter));
                }
            }
        }

        if (escape != null && escape.cameraTrack != null)
        {
            Gizmos.color = Color.red;

            Vector3[] pos = GetPositionsInOrder(escape.cameraTrack);
            LTSpline spline = new LTSpline(pos);
            spline.gizmoDraw();

            Gizmos.color = Color.red * 0.25f;

            Gizmos.DrawLine(pos[0], pos[1]);
            Gizmos.DrawLine(pos[pos.Length - 1], pos[pos.Length - 2]);

            if (escape.cameraLookTrack != null)
            {
                Gizmos.color = Color.blue;

                pos = GetPositionsInOrder(escape.cameraLookTrack);
                LTSpline lookSpline = new LTSpline(pos);
                lookSpline.gizmoDraw();

                Gizmos.color = Color.blue * 0.25f;

                Gizmos.DrawLine(pos[0], pos[1]);
                Gizmos.DrawLine(pos[pos.Length - 1], pos[pos.Length - 2]);

                Gizmos.color = Color.green;

                for (float inter = 0f; inter <= 1.01f; inter += 0.25f)
                {
                    Gizmos.DrawLine(spline.point(inter), lookSpline.point(inter));
                }
            }
        }
    }
	#endregion

	#region public Methods
    /// <summary>
    /// Returns the world positions of the direct children of parent, sorted by name. An empty
    /// parent yields an empty array.
    /// </summary>
    public static Vector3[] GetPositionsInOrder(Transform parent)
    {
		System.Collections.Generic.List<Transform> children = new System.Collections.Generic.List<Transform>(parent.childCount);
		foreach (Transform child in parent)
		{
			children.Add(child);
		}

		// The ordinal comparison means "P10" sorts before "P2", so point names need equal-length
		// numbering to keep their order.
		children.Sort((x, y) => string.CompareOrdinal(x.name, y.name));

		Vector3[] result = new Vector3[children.Count];

		for (int i = 0; i < children.Count; i++)
		{
			result[i] = children[i].position;
		}

		children.Clear();

		return result;
    }
    #endregion

    #region public class
    /// <summary>
    /// time is the tween duration in seconds; the children of cameraTrack are the camera's path
    /// points, and the children of cameraLookTrack are the points its look target follows.
    /// </summary>
    [System.Serializable]
    public class AnimationSequence
    {
        public float time;
        public Transform cameraTrack;
        public Transform cameraLookTrack;
    }
    #endregion
}
