using UnityEngine;

/// <summary>The championship screen: the round the player has reached.</summary>
public class matc : MonoBehaviour {
public int round;
	public void Winner() { round++; }
}
