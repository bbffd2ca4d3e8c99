/*
 * Base of a racer's components: each finds its siblings on the same object when first asked,
 * so they are ready in any component's Awake, whatever order Unity wakes them in.
 */
using UnityEngine;

public class PlayerBase : MonoBehaviour {

	PlayerMovement _playerMovement;
	PlayerJump _playerJump;
	PlayerFallCheck _playerFall;
	WheelsGrounded _wheelsGrounded;
	GroundHit _groundHit;
	GrindRails _grindRails;
	PlayerPowerUps _powerUps;
	PlayerProperties _properties;

	public PlayerMovement playerMovement { get { return Sibling(ref _playerMovement); } }
	public PlayerJump playerJump { get { return Sibling(ref _playerJump); } }
	public PlayerFallCheck playerFall { get { return Sibling(ref _playerFall); } }
	public WheelsGrounded wheelsGrounded { get { return Sibling(ref _wheelsGrounded); } }
	public GroundHit groundHit { get { return Sibling(ref _groundHit); } }
	public GrindRails grindRails { get { return Sibling(ref _grindRails); } }
	public PlayerPowerUps powerUps { get { return Sibling(ref _powerUps); } }
	public PlayerProperties properties { get { return Sibling(ref _properties); } }

	T Sibling<T>(ref T component) where T : Component {
		if (component == null)
			component = GetComponent<T>();
		return component;
	}
}
