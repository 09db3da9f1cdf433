/// <summary>
/// A gun the hero can pick up in a run once it is unlocked ("gun1" to "gun3" in Data).
/// </summary>
public class Gun {
	public bool unlock;

	public Gun(int number)
	{
		unlock = Data.GetValue ("gun" + number) > 0;
	}
}
