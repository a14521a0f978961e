using System.Linq;
using UnityEngine;

/// <summary>A scrolling list of cards, one under another.</summary>
public class scroll : MonoBehaviour {
public bool sortByFriend;

	/// <summary>Lays the children out in one column, with friends first when sortByFriend is set.</summary>
	public void OnEnable()
	{
		float y = transform.position.y;
		foreach (Transform t in transform.Cast<Transform>().OrderBy(t => sortByFriend && IsFriend(t) ? 0 : 1)) {
			t.position = new Vector3(transform.position.x, y, 0);
			y -= 2;
		}
	}

	static bool IsFriend(Transform t)
	{
		friend_card fc = t.GetComponent<friend_card>();
		return fc != null && fc.isAdded;
	}

	public void Clear()
	{
		foreach (Transform t in transform) Destroy(t.gameObject);
	}
}
