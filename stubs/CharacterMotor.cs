// Plain stand-in for the engine's standard character script: the host moves nothing here, so it
// only holds the flag that the scripts switch.
using UnityEngine;

public class CharacterMotor : MonoBehaviour {
	public bool canControl = true;
}
