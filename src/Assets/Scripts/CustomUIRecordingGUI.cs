/*
 * Empty MonoBehaviour that declares KamcordCustomUICallbackInterface but defines no members.
 */
using UnityEngine;

public class CustomUIRecordingGUI : MonoBehaviour, KamcordCustomUICallbackInterface {
}
