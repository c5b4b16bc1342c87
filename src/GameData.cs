/// <summary>
/// Gives a serializable data class equality by reference identity, and lets an instance be used as
/// a bool that is true when it is not null.
/// </summary>
[System.Serializable]
public class GameData : System.IEquatable<GameData>
{
	public GameData ()
	{}
	
	public override bool Equals (object other) 
	{
		return this == other as GameData;
	}
	
	public bool Equals ( GameData other ) 
	{
		return (this == other);
	}
	
	public override int GetHashCode() 
	{
		return base.GetHashCode();
	}
	
	public static bool operator == ( GameData a, GameData b ) {
		// Only the same instance, or two nulls, compare equal, so two distinct objects are never
		// equal even with identical contents.
		if (System.Object.ReferenceEquals(a,b)) 
		{
			return true;
		}

		return false;
	}
	
	public static bool operator != ( GameData a, GameData b ) 
	{
		return !(a == b);
	}
	
	public static implicit operator bool ( GameData exists ) {
		return ( exists != null );
	}	
}
