/*
 * Empty MonoBehaviour component with no members and no behavior.
 */
using UnityEngine;
using SimpleJSON;

public class PoshNotificationsManager : MonoBehaviour
{}
