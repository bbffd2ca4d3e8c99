/*
 * Empty MonoBehaviour component with no members and no behavior.
 */
using UnityEngine;

public class SigInUser : MonoBehaviour
{}
