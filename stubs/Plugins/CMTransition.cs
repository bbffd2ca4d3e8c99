// Stand-in for CMTransition, the camera transition (fade) plugin: a component that runs its transition
// from 0 to 1 over its duration once started. Only the progress is kept; nothing is drawn.
using UnityEngine;

public class CMTransition : MonoBehaviour
{
	[SerializeField]
	private float duration = 1f;

	private float progress;
	private bool running;

	public void StartTransition() { running = true; }

	public void StopTransition() { running = false; }

	public void ResetTransition() { progress = 0f; }

	void Update()
	{
		if (!running) return;
		progress = Mathf.MoveTowards(progress, 1f, Time.deltaTime / duration);
		running = progress < 1f;
	}
}
