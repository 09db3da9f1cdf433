/// <summary>
/// The hero's upgrade level, read from Data: it sets the combo's length and the score bonus, and
/// unlocks the motor, tank and copter items.
/// </summary>
public class Hero {
	public int lv = Data.GetValue ("lv");

	/// <summary>
	/// Seconds a combo lasts: 5, and half a second more a level.
	/// </summary>
	public float GetValueCombo()
	{
		return 5f + lv * 0.5f;
	}

	/// <summary>
	/// The score bonus as a fraction: 2% a level.
	/// </summary>
	public float GetBonusScore()
	{
		return lv * 0.02f;
	}
}
