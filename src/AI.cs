using UnityEngine;

/// <summary>The computer opponent; the end screen only switches it off.</summary>
public class AI : MonoBehaviour {
}
