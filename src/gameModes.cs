public class gameModes {
	/// <summary>online is the mode with a rematch; champ and worlchamp are the championships.</summary>
	public enum emodes { online, ai, twoplayers, champ, worlchamp }
}
